/*
 * User-level humidity adjustment for the IxdalinHT mini-logger over RF. The frame has the same
 * field order as the factory RF mini-logger classes, but the timeout and adjust command are
 * inherited through the user RF base.
 */
using System.IO;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Attributes;


namespace galsaVex.Driver.AcquireAdjustUser
{
    [RfWriteCommand(RfCommand.Adjust)]
    [ClassNiceName("Acquire/adjust user: humi")]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    public class AcquireAdjustDataUserHumi_RfMiniLogger : AcquireAdjustDataUser_RfLoggerMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType => MeasurePointType.Humi;
        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();

            // TimeoutMs and AdjustCommand are inherited through
            // AcquireAdjustDataUser_RfLoggerMiniLogger from its RF base.
            stream.Write(TimeoutMs);
            stream.WriteByte((Byte)AdjustCommand);
            stream.WriteByte((byte)ValueType);
            // Always 0 here, because the user mini-logger base ignores assignments to Index.
            stream.WriteByte(Index);
            stream.WriteByte(GetAdjustInfo);
            stream.Write(AdjustAcquireDate);
            stream.Write(RefValue);
            stream.Write(float.NaN);
            stream.Write(float.NaN);

            return stream.ToArray();
        }
    }
}
