/*
 * Humidity factory adjust for the HF32A and HF3A probes, which also reads the write answer.
 * DeserializeWriteAnswer casts the first answer byte to AdjustFlag and stores it in AdjustStatus.
 * AdjustStatus stays null until that happens, and a null answer is swapped for an empty array
 * before the stream is built.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustFactory
{
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    public class AdjustDataFactoryHumi_HF3A : AdjustDataFactoryHumi_Probe, IDeserializeWriteAnswer
    {
        #region Public properties
        public AdjustFlag? AdjustStatus
        {
            get;
            private set;
        }
        #endregion

        #region Interface IDeserializeWriteAnswer
        public void DeserializeWriteAnswer(byte[] data)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(data ?? new byte[0]))
            {
                AdjustStatus = (AdjustFlag)ms.ReadBYTE();
            }
        }
        #endregion
    }
}
