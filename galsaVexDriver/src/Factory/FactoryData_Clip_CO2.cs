/*
 * Factory record for the CO2 clip. Its attributes tie it to the Clip_CO2 firmware ID with factory
 * id 0x0001 and to the ReadFactory and WriteFactory Modbus commands. SerializeWriteParameter packs
 * every field into one byte array, and DeserializeReadAnswer reads them back in exactly the same
 * order, so together they define one wire layout and must be changed together. Beyond the shared
 * fields, it carries the adjustment stamp, the CO2 sensor type and the temperature-value switch.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Factory
{
    [FirmwareIdFactoryIdIdentify(Enums.FirmwareID.Clip_CO2, 0x0001)]
    [ModbusReadCmd(Enums.ModBusCommand.ReadFactory)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteFactory)]
    public class FactoryData_Clip_CO2 : FactoryData, IFactoryData_AdjustInfo, IDeserializeReadAnswer
        , ISerializeWriteParameter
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

        public Enums.CO2SensorType CO2Sensor { get; set; }

        public bool EnableTemperatureMeasureValue { get; set; }

        #region ISerializeWriteParameter

        /// <summary>
        /// The field order here is the frame layout. Enums go out as one byte each through the
        /// casts, so their values must fit in a byte.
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
                c.Write((byte)this.CO2Sensor);
                // A zero byte fills this slot. DeserializeReadAnswer reads and discards the byte
                // at the same place, which keeps the temperature flag at the same offset on both
                // sides.
                c.Write((byte)0x00);
                c.Write(EnableTemperatureMeasureValue);
                return c.ToArray();
            }
        }

        #endregion

        #region IDeserializeReadAnswer

        /// <summary>
        /// Fields are consumed in the order SerializeWriteParameter writes them. Each read advances
        /// the stream, so reordering one line shifts every later field.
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

                this.CO2Sensor = (Enums.CO2SensorType)c.ReadBYTE();
                c.ReadBYTE();
                EnableTemperatureMeasureValue = c.ReadBool();
            }
        }

        #endregion
    }
}
