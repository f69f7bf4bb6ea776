/*
 * Shows the old and new versions from the byte pairs at offsets 0 and 2 in "Vmajor.minor" form;
 * for example, 01 02 03 00 gives "V1.2 -> V3.0".
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.Event2
{
    [Event(EventType.FirmwareUpdate)]
    public class Event_FirmwareUpdate : EventEntryBase
    {
        public override void Parse(byte[] para)
        {
            var oldVersion = ParseVersion(para, 0);
            var newVersion = ParseVersion(para, 2);
            Parameter = "Version = " + oldVersion + " -> " + newVersion;
            // The fifth byte is optional; when present, 0 names Modbus and 1 names RMS, and any
            // other value shows "invalid parameter".
            if (para.Length > 4)
            {
                string[] UpdateMethodArray = { "Modbus", "RMS" };
                Parameter += " | Updated over <" + ParseEnum(para, 4, UpdateMethodArray) + ">";
            }
        }
    }
}
