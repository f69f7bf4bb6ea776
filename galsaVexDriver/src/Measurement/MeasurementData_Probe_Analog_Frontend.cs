/*
 * Decodes the Analog_Frontend measurement read answer. The answer holds a leading serial, then
 * fixed 6-byte records, each giving a point type, flags and a value.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Measurement
{
    [ModbusReadCmd (ModBusCommand.ReadMeasurement)]
    [FirmwareIdIdentify (FirmwareID.Analog_Frontend)]
    public class MeasurementData_Probe_Analog_Frontend : MeasurementDataAdc, IDeserializeReadAnswer
    {
        public override uint Serial { get; set; }

        public override MeasurementValueAdc[ ] Values { get; set; }

        public void DeserializeReadAnswer (byte[ ] data)
        {
            using ( var memoryStream = new MemoryStream ( data ) )
            {
                Serial = memoryStream.ReadUInt ( );
                // The record count comes from the bytes left after the serial, and integer
                // division drops a trailing partial record; for example, 20 remaining bytes give 3
                // records and leave 2 bytes unread.
                var values = ( memoryStream.Length - memoryStream.Position ) / 6;
                Values = new MeasurementValueAdc[ values ];
                for ( var i = 0 ; i < Values.Length ; i++ )
                {
                    // Fields must be read in wire order: type byte, flags byte, then the value.
                    Values[ i ] = new MeasurementValueAdc
                    {
                        ValueType = ( MeasurePointType ) memoryStream.ReadBYTE ( ),
                        ValueFlags = ( MeasurePointFlags ) memoryStream.ReadBYTE ( ),
                        Value = memoryStream.ReadInt ( )
                    };
                }
            }
        }
    }
}
