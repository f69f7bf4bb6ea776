/*
 * Builds probe adjustment requests for humidity and temperature, both sent with the Modbus Adjust
 * command. Humidity is tied to six firmware IDs and gets a 30000 timeout. Temperature covers the
 * same IDs plus TCD and gets 3000. The shared base fixes Index and the info byte at 0, so the
 * payload varies only in type, delete flag and date. The payload is written in the same field
 * order as the clip requests.
 */
using System.Xml.Serialization;

namespace galsaVex.Driver.AdjustUser
{
    public abstract class AdjustDataUser_Probe : AdjustDataUser
    {
        /// <summary>
        /// The setter does nothing, so serialized probe payloads always carry index 0.
        /// </summary>
        public override byte Index
        {
            get { return 0; }
            set { }
        }

        public override byte GetAdjustInfo
        {
            get { return 0; }
        }

        public override bool DeleteAcquired { get; set; }

        public override DateTime AdjustDate { get; set; }
    }

    [ClassNiceName("Adjust user: humi")]
    [ModbusWriteCmd(ModBusCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [AddTimeout(30000)]
    public class AdjustDataUserHumi_Probe : AdjustDataUser_Probe, ISerializeWriteParameter
	{
        public override MeasurePointType ValueType => MeasurePointType.Humi;

        /// <summary>
        /// The field order is type, index, info, delete flag, date; a device reading these bytes
        /// depends on that sequence.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write((byte)this.ValueType);
                ms.Write(this.Index);
                ms.Write(this.GetAdjustInfo);
                ms.Write(this.DeleteAcquired);
                ms.Write(this.AdjustDate);
                return ms.ToArray();
            }
        }
    }

    [ClassNiceName("Adjust user: temp")]
    [ModbusWriteCmd(ModBusCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [AddTimeout(3000)]
    public class AdjustDataUserTemp_Probe : AdjustDataUser_Probe, ISerializeWriteParameter
	{
        public override MeasurePointType ValueType => MeasurePointType.Temp;

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                ms.Write((byte)this.ValueType);
                ms.Write(this.Index);
                ms.Write(this.GetAdjustInfo);
                ms.Write(this.DeleteAcquired);
                ms.Write(this.AdjustDate);
                return ms.ToArray();
            }
        }
    }
}
