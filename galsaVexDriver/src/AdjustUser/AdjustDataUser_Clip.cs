/*
 * Builds clip adjustment requests for differential pressure and CO2. Each is sent with the Modbus
 * Adjust command and an added timeout of 3000. The shared base pins Index and the info byte to
 * zero, so a caller only chooses DeleteAcquired and AdjustDate. SerializeWriteParameter writes the
 * type, index, info, delete flag and date in that order through stream Write overloads, and that
 * order is the payload layout.
 */
using System.Xml.Serialization;

namespace galsaVex.Driver.AdjustUser
{
    public abstract class AdjustDataUser_Clip : AdjustDataUser
    {
        /// <summary>
        /// Writes to Index are dropped, so every clip payload carries index 0 whatever a caller
        /// assigns.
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

    [ClassNiceName("Adjust user: diff pressure")]
    [ModbusWriteCmd(ModBusCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
    [AddTimeout(3000)]
    public class AdjustDataUserDiffPressure_Clip : AdjustDataUser_Clip, ISerializeWriteParameter
	{
        // only fixed index usable, clip will delete the other both calibrations 
        public override MeasurePointType ValueType => MeasurePointType.DiffPressure;

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new MemoryStream())
            {
                // ValueType is narrowed to a single byte before writing, which keeps the type
                // field one byte wide.
                ms.Write((byte)this.ValueType);
                ms.Write(this.Index);
                ms.Write(this.GetAdjustInfo);
                ms.Write(this.DeleteAcquired);
                ms.Write(this.AdjustDate);
                return ms.ToArray();
            }
        }
    }

    [ClassNiceName("Adjust user: CO2")]
    [ModbusWriteCmd(ModBusCommand.Adjust)]
    [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
    [AddTimeout(3000)]
    public class AdjustDataUserCO2_Clip : AdjustDataUser_Clip, ISerializeWriteParameter
	{
        // only fixed index usable, clip will delete the other both calibrations 
        public override MeasurePointType ValueType => MeasurePointType.CO2;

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
