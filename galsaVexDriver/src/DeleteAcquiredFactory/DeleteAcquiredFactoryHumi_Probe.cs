/*
 * Builds Modbus write parameters that delete factory-acquired humidity or temperature data on
 * probe firmwares. Both classes inherit their fields from DeleteAcquiredDataFactory_Probe and
 * override only ValueType. Their serializers each write that type first. The attributes tie each
 * class to the Modbus delete command and to its listed firmware IDs. TCD appears on the
 * temperature class but not on the humidity class.
 */
using System;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;


namespace galsaVex.Driver.DeleteAcquiredFactory
{
    /// <summary>
    /// This is the Modbus variant. It has no timeout and no adjust command prefix, only value type,
    /// index, adjust info and delete index.
    /// </summary>
    [ClassNiceName("Delete factory acquired: humi")]
    [ModbusWriteCmd(ModBusCommand.DeleteAcquiredFactory)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class DeleteAcquiredDataFactoryHumi_Probe : DeleteAcquiredDataFactory_Probe, ISerializeWriteParameter
    {
        /// <summary>
        /// SerializeWriteParameter casts this constant to a byte and writes it as the first field.
        /// </summary>
        public override MeasurePointType ValueType { get { return MeasurePointType.Humi; } }

        /// <summary>
        /// The four fields are written in order. Index and adjust info are always 0 because
        /// DeleteAcquiredDataFactory_Probe fixes them.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write((byte)ValueType);
                ms.Write(Index);
                ms.Write(GetAdjustInfo);
                ms.Write(DeleteIndex);
                // ToArray copies the written bytes out before the using block disposes the stream.
                return ms.ToArray();
            }
        }
    }

    [ClassNiceName("Delete factory acquired: temp")]
    [ModbusWriteCmd(ModBusCommand.DeleteAcquiredFactory)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class DeleteAcquiredDataFactoryTemp_Probe : DeleteAcquiredDataFactory_Probe, ISerializeWriteParameter
    {
        /// <summary>
        /// This is the only value that makes this frame differ from the humidity frame.
        /// </summary>
        public override MeasurePointType ValueType { get { return MeasurePointType.Temp; } }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                // The field order must stay identical to the humidity class, or the two deletes
                // would disagree on layout.
                ms.Write((byte)ValueType);
                ms.Write(Index);
                ms.Write(GetAdjustInfo);
                ms.Write(DeleteIndex);
                return ms.ToArray();
            }
        }

    }

}
