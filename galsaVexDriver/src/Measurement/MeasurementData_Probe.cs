/*
 * Decodes the measurement answer for the probe firmware IDs listed on the class, including the
 * HCD, TCD and HC2A variants. The payload is a serial number followed directly by value entries,
 * with no device header or count byte, which is the same layout as the clip answer.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using System.Text.Json.Serialization;

namespace galsaVex.Driver.Measurement
{
    [ModbusReadCmd(ModBusCommand.ReadMeasurement)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.ServiceClip)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    public class MeasurementData_Probe : MeasurementData, IDeserializeReadAnswer
    {
        public override uint Serial { get; set; }
        public override MeasurementValue[] Values { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                Serial = mem.ReadUInt();
                // The number of entries is the bytes left after the serial divided by six, so a
                // payload holding only the serial gives an empty array.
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
