/*
 * Builds the RF write request for a user pressure adjustment on the mini logger. Its command,
 * timeout, index and adjustment values come from the inherited user-adjust base; this class
 * supplies only the pressure value type and the field order.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustUser
{
    [ClassNiceName("Adjust user: Pressure")]
    [RfWriteCommand(RfCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
    public class AdjustDataUserPressure_RfMiniLogger : AdjustDataUser_RfMiniLogger, ISerializeWriteParameter
    {
        public override MeasurePointType ValueType
        {
            get
            {
                return MeasurePointType.Pressure;
            }
        }

        /// <summary>
        /// Field order is timeout, adjust command, value type, index and the GetAdjustInfo byte;
        /// DeleteAcquired and AdjustDate follow, written through stream helpers.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write(this.TimeoutMs);
                ms.WriteByte((byte)this.AdjustCommand);
                ms.WriteByte((byte)this.ValueType);
                ms.WriteByte(this.Index);
                ms.WriteByte(this.GetAdjustInfo);
                ms.Write(this.DeleteAcquired);
                ms.Write(this.AdjustDate);
                return ms.ToArray();
            }
        }
    }
}
