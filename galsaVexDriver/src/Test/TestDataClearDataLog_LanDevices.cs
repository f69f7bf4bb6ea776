/*
 * Serializes the delete-log-data test for the listed LAN and Wifi logger firmware IDs as a single
 * byte holding the DelLogData command code. The class also carries an AddTimeout attribute with
 * the value 60000.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.LanLogger)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
    [AddTimeout(60000)]
    public class TestDataClearDataLog_LanDevices : TestDataClearDataLog, ISerializeWriteParameter
    {
        public byte[] SerializeWriteParameter()
        {
            // No MemoryStream is needed because the payload is exactly one byte.
            return new[]{(byte)this.TestCommand};
        }
    }
}
