/*
 * Defines two Gewichten write commands for probes, one for humidity and one for temperature. Each
 * serializes its value type, then the inherited Index, GetAdjustInfo and Value, in that order,
 * into one Modbus write parameter. The two classes differ only in ValueType and in the firmware
 * IDs they are tagged for; the temperature command also lists TCD.
 */
using System;
using System.IO;

using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Attributes;

namespace galsaVex.Driver.Gewichten
{
    #region Humi
    [ClassNiceName("Gewichten: humi")]
    [ModbusWriteCmd(ModBusCommand.Gewichten)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [AddTimeout(1000)]
    public class GewichtenDataHumi_Probe : GewichtenData_Probe, ISerializeWriteParameter
    {
        /// <summary>
        /// Fixes the value type that heads the serialized parameter.
        /// </summary>
        public override MeasurePointType ValueType { get { return MeasurePointType.Humi; } }

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The double cast keeps only the low 8 bits of the enum value, so the type goes
                // out as one byte.
                ms.Write((byte)(ushort)ValueType);
                ms.Write(Index);
                ms.Write(GetAdjustInfo);
                ms.Write(Value);
                return ms.ToArray();
            }
        }
    }
    #endregion

    #region Temp
    [ClassNiceName("Gewichten: temp")]
    [ModbusWriteCmd(ModBusCommand.Gewichten)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [AddTimeout(1000)]
    public class GewichtenDataTemp_Probe : GewichtenData_Probe, ISerializeWriteParameter
    {
        /// <summary>
        /// Same frame layout as the humidity command, only this type byte differs.
        /// </summary>
        public override MeasurePointType ValueType { get { return MeasurePointType.Temp; } }

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write((byte)(ushort)ValueType);
                ms.Write(Index);
                ms.Write(GetAdjustInfo);
                ms.Write(Value);
                return ms.ToArray();
            }
        }
    }
    #endregion
}
