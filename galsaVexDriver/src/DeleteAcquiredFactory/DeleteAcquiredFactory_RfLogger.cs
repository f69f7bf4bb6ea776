/*
 * Defines the RF delete-factory-acquired commands for the ADC and PT100 RF logger firmware, and
 * the two classes differ only in measure point type. Each payload starts with the inherited 500 ms
 * timeout and the adjust command, followed by the value type, the caller-set index, a zero
 * adjust-info byte and the delete index.
 */
using System;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredFactory
{
    [ClassNiceName("Delete factory acquired: adc")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerAdc)]
    public class DeleteAcquiredDataFactoryAdc_RfLogger : DeleteAcquiredDataFactory_RfLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType { get { return MeasurePointType.Adc; } }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                // The ushort timeout goes through the stream Write extension. Every later field
                // goes through MemoryStream.WriteByte, so each of them adds exactly one byte in
                // this fixed order.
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

    [ClassNiceName("Delete factory acquired: Temp")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    public class DeleteAcquiredDataFactoryTemp_RfLogger : DeleteAcquiredDataFactory_RfLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType { get { return MeasurePointType.Temp; } }

        /// <summary>
        /// Same layout as the ADC variant above, with only the value type changed.
        /// </summary>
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
