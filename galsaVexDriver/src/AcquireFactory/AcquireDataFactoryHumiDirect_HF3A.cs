/*
 * Extends the probe humidity write with a reply reader: DeserializeWriteAnswer reads the first
 * byte of the device's answer as an AdjustFlag and keeps it in AcquireStatus, which stays null
 * until an answer has been read.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AcquireFactory
{
    /// <summary>
    /// HF3A factory
    /// </summary>
    [FirmwareIdIdentify(FirmwareID.HF32A)]
    [FirmwareIdIdentify(FirmwareID.HF3A)]
    [AddTimeout(1000)]
    public class AcquireDataFactoryHumiDirect_HF3A : AcquireDataFactoryHumiDirect_Probe,
                                                     IDeserializeWriteAnswer
    {
        /// <summary>
        /// Acquire status
        /// </summary>
        public AdjustFlag? AcquireStatus { get; private set; }

        /// <summary>
        /// Deserialize byte answer
        /// </summary>
        /// <param name="data"></param>
        public void DeserializeWriteAnswer(byte[] data)
        {
            // A null answer is replaced with an empty array, so the MemoryStream constructor
            // always gets a buffer.
            using (MemoryStream memoryStream = new MemoryStream(data ?? Array.Empty<byte>())) {
                AcquireStatus = (AdjustFlag)memoryStream.ReadBYTE();
            }
        }
    }
}
