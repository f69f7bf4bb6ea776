/*
 * Formats Param1 as its first two BitConverter bytes in hex; on little-endian machines 0x00001234
 * gives "34 12".
 */
using System;

namespace galsaVex.Driver.Event
{
    public class ErrorResetEventDataEntry: EventDataEntry
    {
        public override string FormatParameter
        {
            get
            {
                byte[] p = BitConverter.GetBytes(Param1);
                return string.Format("{0:X2} {1:X2}", p[0], p[1]);
            }
        }
    }
}
