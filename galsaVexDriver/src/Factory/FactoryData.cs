/*
 * Abstract base for per-device factory records: subclasses hold the identity fields and test-step
 * stamps, and the base only builds the RPC text from RPCId and RPCDate.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Factory
{
    [ClassNiceName("Factory")]
    public abstract class FactoryData : IFactoryData_Base
    {
        public string RPC { get { return FormatRPC(RPCId, RPCDate); } }
        public static string FormatRPC(byte id, DateTime date)
        {
            // Counts seconds since 2000-01-01 and clamps them to 0..9999999999 so the result
            // always fits the ten-digit field. For id 3 and date 2000-01-02 the text is
            // 3-0000086400, and any earlier date gives 3-0000000000.
            var seconds = Math.Min(Math.Max((date - new DateTime(2000, 01, 01)).TotalSeconds, 0d), 9999999999d);
            return string.Format("{0}-{1:0000000000}", id, seconds);
        }
        public abstract Enums.DeviceType DeviceType { get; set; }
        public abstract ushort PCBNumber { get; set; }
        public abstract ushort PCBVersion { get; set; }
        public abstract uint Serial { get; set; }
        public abstract byte RPCId { get; set; }
        public abstract DateTime RPCDate { get; set; }
        public abstract byte HWTestId { get; set; }
        public abstract DateTime HWTestDate { get; set; }
        public abstract byte EndtestId { get; set; }
        public abstract DateTime EndtestDate { get; set; }

    }
}
