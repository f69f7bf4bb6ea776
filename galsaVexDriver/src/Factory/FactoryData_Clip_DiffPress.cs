/*
 * Factory record for the differential-pressure clip, bound by its attributes to the Clip_DiffPress
 * firmware ID with factory id 0x0001 and to the ReadFactory and WriteFactory commands. It shares
 * the identity and test-stamp fields of the other factory records and adds an adjustment stamp.
 * The record ends with two sensor bytes and the temperature-value switch. SerializeWriteParameter
 * and DeserializeReadAnswer walk the same field sequence, so the pair defines the frame and must
 * stay in step.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Factory
{
    [FirmwareIdFactoryIdIdentify(Enums.FirmwareID.Clip_DiffPress, 0x0001)]
    [ModbusReadCmd(Enums.ModBusCommand.ReadFactory)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteFactory)]
    public class FactoryData_Clip_DiffPress : FactoryData, IFactoryData_AdjustInfo
        , IFactoryData_DiffPressSensor
        , IDeserializeReadAnswer, ISerializeWriteParameter
    {
        public override Enums.DeviceType DeviceType { get; set; }
        public override ushort PCBNumber { get; set; }
        public override ushort PCBVersion { get; set; }
        public override uint Serial { get; set; }

        public override byte RPCId { get; set; }
        public override DateTime RPCDate { get; set; }
        public override byte HWTestId { get; set; }
        public override DateTime HWTestDate { get; set; }

        public byte AdjustId { get; set; }
        public DateTime AdjustDate { get; set; }

        public override byte EndtestId { get; set; }
        public override DateTime EndtestDate { get; set; }

        public Enums.DiffPressSensorType DiffPressSensor { get; set; }
        public Enums.DiffPressSensorRange DiffPressRange { get; set; }

        public bool EnableTemperatureMeasureValue { get; set; }

        #region ISerializeWriteParameter

        /// <summary>
        /// Builds the write frame by appending the fields in order into a memory stream. Unlike the
        /// CO2 record there is no filler byte: the two sensor enums sit back to back before the
        /// flag.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var c = new System.IO.MemoryStream())
            {
                c.Write((byte)this.DeviceType);
                c.Write(this.PCBNumber);
                c.Write(this.PCBVersion);
                c.Write(this.Serial);

                c.Write(this.RPCId);
                c.Write(this.RPCDate);

                c.Write(this.HWTestId);
                c.Write(this.HWTestDate);

                c.Write(this.AdjustId);
                c.Write(this.AdjustDate);

                c.Write(this.EndtestId);
                c.Write(this.EndtestDate);

                // Both sensor enums are cast to one byte each, and DeserializeReadAnswer casts
                // them back from the same two bytes.
                c.Write((byte)this.DiffPressSensor);
                c.Write((byte)this.DiffPressRange);
                c.Write(this.EnableTemperatureMeasureValue);
                return c.ToArray();
            }
        }

        #endregion

        #region IDeserializeReadAnswer

        /// <summary>
        /// Reads the frame in write order. The positions of DiffPressSensor and DiffPressRange
        /// depend on every earlier field, so changing any earlier read shifts them.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (var c = new System.IO.MemoryStream(data))
            {
                this.DeviceType = (Enums.DeviceType)c.ReadBYTE();
                this.PCBNumber = c.ReadUShort();
                this.PCBVersion = c.ReadUShort();
                this.Serial = c.ReadUInt();

                this.RPCId = c.ReadBYTE();
                this.RPCDate = c.ReadDateTime();

                this.HWTestId = c.ReadBYTE();
                this.HWTestDate = c.ReadDateTime();

                this.AdjustId = c.ReadBYTE();
                this.AdjustDate = c.ReadDateTime();

                this.EndtestId = c.ReadBYTE();
                this.EndtestDate = c.ReadDateTime();

                this.DiffPressSensor = (Enums.DiffPressSensorType)c.ReadBYTE();
                this.DiffPressRange = (Enums.DiffPressSensorRange)c.ReadBYTE();
                this.EnableTemperatureMeasureValue = c.ReadBool();
            }
        }

        #endregion
    }
}
