/*
 * Decodes the short Modbus answer of the RF mini logger firmware IDs: a single float reading
 * followed by a two-byte battery value, with no serial or value type on the wire.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using System.Text.Json.Serialization;

namespace galsaVex.Driver.Measurement
{
    [ClassNiceName("Measurement")]
    [ModbusReadCmd(ModBusCommand.ReadMeasurement)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class MeasurementData_RfMiniLoggerModbus : MeasurementData, IDeserializeReadAnswer
    {
        public override uint Serial { get { return 0; } set { } }
        public override MeasurementValue[] Values
        {
            // Builds a new one-element array from Value on every get and leaves ValueType and
            // ValueFlags at their defaults, so the base type filters match only the default type.
            // Assignments to Values and to Serial are discarded.
            get { return new MeasurementValue[] { new MeasurementValue() { Value = Value } }; }
            set { }
        }
        
        public float Value { get; set; }
        public ushort Battery { get; set; }

        public void DeserializeReadAnswer(byte[] data)
        {
            using (MemoryStream mem = new MemoryStream(data))
            {
                Value = mem.ReadFloat();
                Battery = mem.ReadUShort();
            }
        }
    }
}
