/*
 * Decodes the measurement answer for the clip firmware IDs listed on the class: a serial number
 * followed by as many six-byte value entries as fit in the rest of the payload.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using System.Text.Json.Serialization;

namespace galsaVex.Driver.Measurement
{
    [ModbusReadCmd(ModBusCommand.ReadMeasurement)]
    [FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
    [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
    public class MeasurementData_Clip : MeasurementData, IDeserializeReadAnswer
    {
        public override uint Serial { get; set; }
        public override MeasurementValue[] Values { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                Serial = mem.ReadUInt();
                // No count byte is sent. For example, 28 bytes leave 24 after the 4-byte serial,
                // which gives 4 values; any leftover shorter than six bytes is dropped by the
                // integer division.
                long cnt = (mem.Length - mem.Position) / 6;
                Values = new MeasurementValue[cnt];
                for (int i = 0; i < Values.Length; i++)
                {
                    Values[i] = new MeasurementValue()
                    {
                        ValueType = (MeasurePointType)mem.ReadBYTE(),
                        ValueFlags = (MeasurePointFlags)mem.ReadBYTE(),
                        Value = mem.ReadFloat()
                    };
                }
            }
        }
    }
}
