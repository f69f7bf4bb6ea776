/*
 * Defines the RF delete-user-acquired commands for the mini-logger firmware family, one class per
 * measure point type: humidity, temperature, light, ADC and pressure. Attributes bind each class
 * to the firmware IDs it serves, and the temperature class is bound to three of them. All five
 * classes build an identical payload: the inherited timeout written through the stream Write
 * extension, then single bytes for the inherited adjust command, the class's value type, index,
 * adjust info and delete index. DeleteAcquiredDataUser_RfMiniLogger pins index and adjust info at
 * zero, so DeleteIndex is the only field a caller supplies.
 */
using System;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredUser
{
    [ClassNiceName("Delete user acquired: humi")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    public class DeleteAcquiredDataUserHumi_RfMiniLogger : DeleteAcquiredDataUser_RfMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType { get { return MeasurePointType.Humi; } }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                // The timeout goes through the Write extension, while each later field goes
                // through MemoryStream.WriteByte and so adds exactly one byte. After the timeout,
                // the payload therefore holds five single bytes.
                ms.Write(TimeoutMs);
                ms.WriteByte((byte)AdjustCommand);
                // The cast to byte keeps only the low eight bits of the measure point type value.
                ms.WriteByte((byte)ValueType);
                ms.WriteByte(Index);
                ms.WriteByte(GetAdjustInfo);
                // DeleteIndex is the only caller-set byte here, because the index and adjust-info
                // bytes before it are always zero in this base.
                ms.WriteByte(DeleteIndex);
                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Bound to three firmware IDs, so the same temperature payload is sent to each of them.
    /// </summary>
    [ClassNiceName("Delete user acquired: temp")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class DeleteAcquiredDataUserTemp_RfMiniLogger : DeleteAcquiredDataUser_RfMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType { get { return MeasurePointType.Temp; } }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write(TimeoutMs);
                ms.WriteByte((byte)AdjustCommand);
                ms.WriteByte((byte)ValueType);
                ms.WriteByte(Index);
                ms.WriteByte(GetAdjustInfo);
                ms.WriteByte(DeleteIndex);
                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Bound only to the light mini-logger firmware.
    /// </summary>
    [ClassNiceName("Delete user acquired: light")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
    public class DeleteAcquiredDataUserLight_RfMiniLoggerLight : DeleteAcquiredDataUser_RfMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType { get { return MeasurePointType.Light; } }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write(TimeoutMs);
                ms.WriteByte((byte)AdjustCommand);
                ms.WriteByte((byte)ValueType);
                ms.WriteByte(Index);
                ms.WriteByte(GetAdjustInfo);
                ms.WriteByte(DeleteIndex);
                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Bound only to the ADC mini-logger firmware.
    /// </summary>
    [ClassNiceName("Delete user acquired: adc")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
    public class DeleteAcquiredDataUserAdc_RfMiniLoggerAdc : DeleteAcquiredDataUser_RfMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType { get { return MeasurePointType.Adc; } }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write(TimeoutMs);
                ms.WriteByte((byte)AdjustCommand);
                ms.WriteByte((byte)ValueType);
                ms.WriteByte(Index);
                ms.WriteByte(GetAdjustInfo);
                ms.WriteByte(DeleteIndex);
                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Bound only to the BT mini-logger firmware.
    /// </summary>
    [ClassNiceName("Delete user acquired: Pressure")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class DeleteAcquiredDataUserPressure_RfMiniLogger : DeleteAcquiredDataUser_RfMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType { get { return MeasurePointType.Pressure; } }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write(TimeoutMs);
                ms.WriteByte((byte)AdjustCommand);
                ms.WriteByte((byte)ValueType);
                ms.WriteByte(Index);
                ms.WriteByte(GetAdjustInfo);
                ms.WriteByte(DeleteIndex);
                return ms.ToArray();
            }
        }
    }

}
