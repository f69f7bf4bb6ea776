/*
 * Shows the first parameter byte as a decimal range number; with no bytes, Parameter is not
 * assigned and stays null on a new object.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.FactoryReset)]
    public class Event_FactoryReset : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            if (para.Length > 0)
            {
                Parameter = "Range = " + para[0];
            }
        }
    }
}
