/*
 * Serializes the delete-event-data test for the listed LAN, RF and Wifi firmware IDs as a single
 * byte with the DelEventLog command code. Like the delete-log variant it carries an AddTimeout
 * attribute, here with 30000 rather than 60000.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [FirmwareIdIdentify(FirmwareID.LanLogger)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerD)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
    [FirmwareIdIdentify(FirmwareID.LanDisplay)]
    [FirmwareIdIdentify(FirmwareID.LanGateway)]
    [FirmwareIdIdentify(FirmwareID.LanDo)]
    [FirmwareIdIdentify(FirmwareID.LanAdc)]
    [FirmwareIdIdentify(FirmwareID.RfLogger)]
    [FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    [FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
    [AddTimeout(30000)]
    public class TestDataClearEventLog_LanDevices : TestDataClearEventLog, ISerializeWriteParameter
    {
        public byte[] SerializeWriteParameter()
        {
            // The command code is the whole payload, with nothing after it.
            return new[]{(byte)this.TestCommand};
        }
    }
}
