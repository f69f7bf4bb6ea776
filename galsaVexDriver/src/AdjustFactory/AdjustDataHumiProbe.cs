/*
 * Factory adjust requests for probes over Modbus. A base pins index and adjust info to 0 and
 * stores the delete flag and date, and the humidity and temperature classes fix ValueType. Both
 * serialize type, index, adjust info, delete flag and date in that order. The humidity class is
 * also the base of AdjustDataFactoryHumi_HF3A, which adds reading the write answer.
 */
using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustFactory
{
    /// <summary>
    /// Adjust data factory
    /// </summary>
    public abstract class AdjustDataFactory_Probe : AdjustDataFactory
    {
        #region Public properties

        /// <summary>
        /// Fixed at 0 with writes dropped, the same as in the clip and mini-logger bases.
        /// </summary>
        public override Byte Index
        {
            get { return 0; }
            set { }
        }

        public override Byte GetAdjustInfo
        {
            get => 0;
        }

        public override Boolean DeleteAcquired
        {
            get;
            set;
        }

        public override DateTime AdjustDate
        {
            get;
            set;
        }
        #endregion
    }

    /// <summary>
    /// The humidity request carries a timeout attribute of 30000, ten times the 3000 on the
    /// temperature request.
    /// </summary>
    [ClassNiceName("Adjust factory: humi")]
    [ModbusWriteCmd(ModBusCommand.AdjustFactory)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [AddTimeout(30000)]
    public class AdjustDataFactoryHumi_Probe : AdjustDataFactory_Probe, ISerializeWriteParameter
    {
        #region Public properties
        public override MeasurePointType ValueType
        {
            get { return MeasurePointType.Humi; }
        }
        #endregion

        #region Public functions
        public byte[] SerializeWriteParameter()
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // parameter
                ms.Write((byte)ValueType);
                // Index is 0 for every probe here, so this byte never varies between requests.
                ms.Write(Index);
                ms.Write(GetAdjustInfo);
                ms.Write(DeleteAcquired);
                ms.Write(AdjustDate);
                return ms.ToArray();
            }
        }
        #endregion
    }


    /// <summary>
    /// Covers more firmwares than the humidity class, including TCD, HF32A and HF3A.
    /// </summary>
    [ClassNiceName("Adjust factory: temp")]
    [ModbusWriteCmd(ModBusCommand.AdjustFactory)]
    [FirmwareIdIdentify(FirmwareID.HCD)]
    [FirmwareIdIdentify(FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(FirmwareID.TCD)]
    [FirmwareIdIdentify(FirmwareID.HC2A)]
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [AddTimeout(3000)]
    public class AdjustDataFactoryTemp_Probe : AdjustDataFactory_Probe, ISerializeWriteParameter
    {
        #region Public properties
        public override MeasurePointType ValueType
        {
            get { return MeasurePointType.Temp; }
        }
        #endregion

        #region Public functions
        public byte[] SerializeWriteParameter()
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // parameter
                ms.Write((byte)ValueType);
                ms.Write(Index);
                // Adjust info is 0 from the probe base, but the field still occupies its slot
                // before the delete flag.
                ms.Write(GetAdjustInfo);
                ms.Write(DeleteAcquired);
                ms.Write(AdjustDate);
                return ms.ToArray();
            }
        }
        #endregion
    }
}
