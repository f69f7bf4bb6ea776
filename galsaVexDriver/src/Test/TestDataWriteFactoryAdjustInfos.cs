/*
 * Test command that writes factory adjustment info for one measure value. The base holds the value
 * type, index, date and values, and the WifiLogger subclass sets defaults and builds the payload.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Write Factory Adjust Infos")]
    [ModbusWriteCmd(Enums.ModBusCommand.Test)]
    public abstract class TestDataWriteFactoryAdjustInfos : TestData
    {
        public override Enums.TestCommand_Modbus TestCommand =>
            Enums.TestCommand_Modbus.WriteFactoryAdjustInfos;

        public Enums.MeasurePointType ValueType { get; set; }

        public byte Index { get; set; }

        public DateTime FactoryAdjustDate { get; set; }

        /// <summary>
        /// The count comes from Values, so a null array reports 0, and two values report 2.
        /// </summary>
        public byte Count => (byte)(Values?.Length ?? 0);

        public float[] Values { get; set; }
    }

    [FirmwareIdIdentify(Enums.FirmwareID.WifiLogger)]
    public class TestDataWriteFactoryAdjustInfos_Wifi : TestDataWriteFactoryAdjustInfos, ISerializeWriteParameter
    {
        /// <summary>
        /// Defaults: Temp as value type, index 0 and the current UTC time as adjust date.
        /// </summary>
        public TestDataWriteFactoryAdjustInfos_Wifi()
        {
            ValueType = Enums.MeasurePointType.Temp;
            Index = 0;
            FactoryAdjustDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Order: command byte, value type narrowed to one byte through ushort, index, date, count,
        /// then each float; with Values {1.5, 2}, count 2 is followed by both floats.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using MemoryStream st = new MemoryStream();

            st.Write((byte)TestCommand);
            st.Write((byte)(ushort)ValueType);
            st.Write(Index);
            st.Write(FactoryAdjustDate);
            st.Write(Count);

            // A null Values array writes no floats, which keeps the payload consistent with the
            // count of 0 written above.
            foreach (float value in Values ?? new float[0])
            {
                st.Write(value);
            }

            return st.ToArray();
        }
    }
}
