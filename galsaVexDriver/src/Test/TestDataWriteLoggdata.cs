/*
 * Test command that has a WifiLogger write generated log data. The base holds a clear flag, start
 * time, interval, first value, offset and point count, and the subclass writes them as parameters.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Write Logdata")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataWriteLoggdata : TestData
    {
        public override Enums.TestCommand_Modbus TestCommand =>
            Enums.TestCommand_Modbus.WriteLoggdata;

        public bool ClearMemory { get; set; }

        /// <summary>
        /// Timestamp der ersten Messung
        /// </summary>
        public DateTime FirstTimestamp { get; set; }

        /// <summary>
        /// Messintervall in sec
        /// </summary>
        public ushort Interval { get; set; }

        /// <summary>
        /// Wert des ersten Messpunktes
        /// </summary>
        public float Value { get; set; }

        public float Offset { get; set; }

        /// <summary>
        /// Anzahl der zu speichernden Messpunkten
        /// </summary>
        public ushort Count { get; set; }
    }

    [FirmwareIdIdentify(Enums.FirmwareID.WifiLogger)]
    public class TestDataWriteLoggdata_Wifi : TestDataWriteLoggdata, ISerializeWriteParameter
    {
        /// <summary>
        /// Fields go out in a fixed order: command byte, ClearMemory, FirstTimestamp, Interval,
        /// Value, Offset, then Count; the order here defines the payload layout, so reordering or
        /// adding lines changes what the device receives.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using MemoryStream st = new MemoryStream();

            st.Write((byte)TestCommand);
            st.Write(ClearMemory);
            st.Write(FirstTimestamp);
            st.Write(Interval);
            st.Write(Value);
            st.Write(Offset);
            st.Write(Count);

            return st.ToArray();
        }
    }
}
