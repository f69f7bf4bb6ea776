/*
 * User-level temperature adjustment over RF, tagged for both the IxdalinHT and IxdalinBT
 * mini-loggers. The frame order matches the humidity and pressure user classes, and only the type
 * byte differs.
 */
using System.IO;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Attributes;


namespace galsaVex.Driver.AcquireAdjustUser
{
    [RfWriteCommand(RfCommand.Adjust)]
    [ClassNiceName("Acquire/adjust user: temp")]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class AcquireAdjustDataUserTemp_RfMiniLogger : AcquireAdjustDataUser_RfLoggerMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType => MeasurePointType.Temp;
        public byte[] SerializeWriteParameter()
        {
            using var stream = new MemoryStream();

            // Timeout and command are inherited from the user RF base and lead the frame, ahead of
            // the type byte.
            stream.Write(TimeoutMs);
            stream.WriteByte((Byte)AdjustCommand);
            stream.WriteByte((byte)ValueType);
            stream.WriteByte(Index);
            stream.WriteByte(GetAdjustInfo);
            stream.Write(AdjustAcquireDate);
            stream.Write(RefValue);
            // Both trailing float slots are NaN, so only the reference value carries adjustment
            // data.
            stream.Write(float.NaN);
            stream.Write(float.NaN);

            return stream.ToArray();
        }
    }
}
