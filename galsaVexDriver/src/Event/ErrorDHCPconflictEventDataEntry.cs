/*
 * Formats Param1 for display by passing its four BitConverter bytes to IPAddress and returning
 * that address's string form.
 */
using System;
using galsaVex.Model;

namespace galsaVex.Driver.Event
{
    public class ErrorDHCPConflictEventDataEntry : EventDataEntry
    {
        public override string FormatParameter
        {
            get
            {
                return new IPAddress(BitConverter.GetBytes(Param1)).ToString();
            }
        }
    }
}
