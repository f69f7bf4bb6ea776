/*
 * User-level pressure adjustment for the IxdalinBT mini-logger over RF. It follows the same frame
 * order as the other user RF classes: timeout, command, type, index, info byte, date, reference
 * value and two NaN floats.
 */
using System.IO;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Attributes;


namespace galsaVex.Driver.AcquireAdjustUser
{
    [RfWriteCommand(RfCommand.Adjust)]
    [ClassNiceName("Acquire/adjust user: Pressure")]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class AcquireAdjustDataUserPressure_RfMiniLogger : AcquireAdjustDataUser_RfLoggerMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType => MeasurePointType.Pressure;
        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();

            // The timeout and adjust command come from the user RF base class, not from
            // AcquireAdjustDataFactoryRf.
            stream.Write(TimeoutMs);
            stream.WriteByte((Byte)AdjustCommand);
            stream.WriteByte((byte)ValueType);
            // The user mini-logger base fixes Index at 0, so this byte does not vary.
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
