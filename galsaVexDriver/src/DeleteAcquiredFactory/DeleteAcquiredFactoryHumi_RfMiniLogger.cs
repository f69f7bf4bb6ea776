/*
 * Builds RF adjust frames that delete factory-acquired humidity, temperature or pressure data on
 * mini logger firmwares. Each class overrides ValueType and writes the same sequence. TimeoutMs
 * comes first, then single bytes for adjust command, value type, index, adjust info and delete
 * index. Pressure lists only the BT firmware, so it is tagged for one firmware where humidity and
 * temperature list two.
 */
using System;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredFactory
{
    /// <summary>
    /// The humidity and temperature classes each list both mini logger firmwares, so either
    /// firmware resolves to the same frame.
    /// </summary>
    [ClassNiceName("Delete factory acquired: humi")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class DeleteAcquiredDataFactoryHumi_RfMiniLogger : DeleteAcquiredDataFactory_RfMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType
        {
            get { return MeasurePointType.Humi; }
        }

        /// <summary>
        /// The timeout and adjust command come from DeleteAcquiredDataFactoryRf. Index and adjust
        /// info are fixed at 0 by DeleteAcquiredDataFactory_RfMiniLogger.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                // TimeoutMs goes through the Write extension, not WriteByte, so its width on the
                // wire comes from that overload.
                ms.Write(TimeoutMs);
                // Casting the enum to byte means only its low eight bits are sent.
                ms.WriteByte((byte)AdjustCommand);
                ms.WriteByte((byte)ValueType);
                // WriteByte accepts only a byte, so these three fields each add exactly one byte
                // to the frame.
                ms.WriteByte(Index);
                ms.WriteByte(GetAdjustInfo);
                ms.WriteByte(DeleteIndex);
                return ms.ToArray();
            }
        }
    }

    [ClassNiceName("Delete factory acquired: temp")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class DeleteAcquiredDataFactoryTemp_RfMiniLogger : DeleteAcquiredDataFactory_RfMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType
        {
            // This is the only value that differs from the humidity frame above.
            get { return MeasurePointType.Temp; }
        }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                // The order must match the humidity class field for field.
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

    [ClassNiceName("Delete factory acquired: Pressure")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class DeleteAcquiredDataFactoryPressure_RfMiniLogger : DeleteAcquiredDataFactory_RfMiniLogger, ISerializeWriteParameter
    {
        /// <summary>
        /// The pressure value type is the only difference from the other two mini logger frames.
        /// </summary>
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
                // The returned array holds the timeout bytes followed by five single bytes.
                return ms.ToArray();
            }
        }
    }

}
