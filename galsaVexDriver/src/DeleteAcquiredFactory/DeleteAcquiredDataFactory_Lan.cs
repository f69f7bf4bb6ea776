/*
 * Serializes the Modbus delete-factory-acquired command for the LAN PT100, RF PT100, LAN ADC and
 * WiFi logger firmware. Unlike the clip and probe variants, it stands alone instead of deriving
 * from DeleteAcquiredDataFactory, so the caller sets both the measure point type and the index.
 * Only adjust info is fixed at zero, and the field order matches the CO2 clip payload.
 */
using System;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredFactory
{
    [ClassNiceName("Delete factory acquired")]
    [ModbusWriteCmd(ModBusCommand.DeleteAcquiredFactory)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    public class DeleteAcquiredDataFactory_Lan : ISerializeWriteParameter
    {
        public galsaVex.Enums.MeasurePointType ValueType { get; set; }
        public Byte Index { get; set; }
        public byte GetAdjustInfo { get { return 0x00; } }
        public byte DeleteIndex { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write((byte)ValueType);
                ms.Write(Index);
                ms.Write(GetAdjustInfo);
                ms.Write(DeleteIndex);
                return ms.ToArray();
            }
        }
    }

}
