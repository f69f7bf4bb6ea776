/*
 * Builds the RF delete-user-acquired temperature command for the RF PT100 logger firmware. The
 * byte layout matches the mini-logger variants. However, the RfLogger base lets the caller set
 * Index, so both Index and DeleteIndex can vary in the payload.
 */
using System;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredUser
{
    [ClassNiceName("Delete user acquired: Temp")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    public class DeleteAcquiredDataUserTemp_RfLoggerTemp : DeleteAcquiredDataUser_RfLogger, ISerializeWriteParameter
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
}
