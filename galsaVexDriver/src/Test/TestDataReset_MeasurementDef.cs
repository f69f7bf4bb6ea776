/*
 * For Analog_Frontend firmware, the write parameter is only the single test command byte, with no
 * further payload.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify (FirmwareID.Analog_Frontend)]
    public class TestDataReset_MeasurementDef : TestDataResetMeasurementDef, ISerializeWriteParameter
    {
        public byte[ ] SerializeWriteParameter ()
        {
            return new byte[ ] { ( byte ) TestCommand };
        }
    }
}
