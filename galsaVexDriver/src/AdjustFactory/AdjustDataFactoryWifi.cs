/*
 * Factory adjust requests for clip devices, sent as Modbus writes for the differential pressure
 * and CO2 firmwares. A shared base pins index and adjust info to 0 and stores the delete flag and
 * date, and each concrete class fixes ValueType. Both classes serialize type, index, adjust info,
 * delete flag and date with no timeout or command bytes in front, and both carry AddTimeout(3000).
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
    public abstract class AdjustDataFactory_Clip : AdjustDataFactory
    {
        #region Public properties

        /// <summary>
        /// Assignments are ignored, so the index serialized by both clip classes is 0.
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
    /// Registered only for the differential pressure clip firmware.
    /// </summary>
    [ClassNiceName("Adjust factory: diff pressure")]
    [ModbusWriteCmd(ModBusCommand.AdjustFactory)]
    [FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
    [AddTimeout(3000)]
    public class AdjustDataFactoryDiffPressure_Clip : AdjustDataFactory_Clip, ISerializeWriteParameter
    {
        #region Public properties
        public override MeasurePointType ValueType
        {
            get { return MeasurePointType.DiffPressure; }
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
                ms.Write(GetAdjustInfo);
                // The delete flag comes before the date. For example, DeleteAcquired true gives
                // the type, 0, 0, the encoded true and then the encoded date.
                ms.Write(DeleteAcquired);
                ms.Write(AdjustDate);
                return ms.ToArray();
            }
        }
        #endregion
    }

    /// <summary>
    /// Registered only for the CO2 clip firmware.
    /// </summary>
    [ClassNiceName("Adjust factory: CO2")]
    [ModbusWriteCmd(ModBusCommand.AdjustFactory)]
    [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
    [AddTimeout(3000)]
    public class AdjustDataFactoryCO2_Clip : AdjustDataFactory_Clip, ISerializeWriteParameter
    {
        #region Public properties
        public override MeasurePointType ValueType
        {
            get { return MeasurePointType.CO2; }
        }
        #endregion

        #region Public functions
        public byte[] SerializeWriteParameter()
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // parameter
                ms.Write((byte)ValueType);
                // Same field order as the differential pressure class; only the type value
                // differs.
                ms.Write(Index);
                ms.Write(GetAdjustInfo);
                ms.Write(DeleteAcquired);
                ms.Write(AdjustDate);
                return ms.ToArray();
            }
        }
        #endregion
    }
}
