/*
 * Sends a reset to a device as a Modbus write test command. Two concrete classes carry the same
 * one-byte payload, the command byte, and differ only in the firmware they are tagged for: one for
 * probes, and one for LAN, RF and WiFi devices. Neither reads an answer, since they implement only
 * ISerializeWriteParameter.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Reset")]
[ModbusWriteCmd(ModBusCommand.Test)]
public abstract class TestDataReset : TestData
{
    [XmlIgnore]
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.Reset;
}

[FirmwareIdIdentify(FirmwareID.HCD)]
[FirmwareIdIdentify(FirmwareID.HCD_IC)]
[FirmwareIdIdentify(FirmwareID.HCD_LDP)]
[FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
[FirmwareIdIdentify(FirmwareID.Clip_CO2)]
[FirmwareIdIdentify(FirmwareID.HF5A_Kabel)]
[FirmwareIdIdentify(FirmwareID.HC2A)]
[FirmwareIdIdentify(FirmwareID.HF32A)]
[FirmwareIdIdentify(FirmwareID.HF3A)]
public class TestDataReset_Probe : TestDataReset, ISerializeWriteParameter
{
    /// <summary>
    /// The payload is the Reset command byte alone, with no further arguments.
    /// </summary>
    public byte[] SerializeWriteParameter()
    {
        return [(byte)TestCommand];
    }
}

[FirmwareIdIdentify(FirmwareID.LanLogger)]
[FirmwareIdIdentify(FirmwareID.LanLoggerD)]
[FirmwareIdIdentify(FirmwareID.LanLoggerDi)]
[FirmwareIdIdentify(FirmwareID.LanLoggerNTC)]
[FirmwareIdIdentify(FirmwareID.LanDisplay)]
[FirmwareIdIdentify(FirmwareID.LanGateway)]
[FirmwareIdIdentify(FirmwareID.LanDo)]
[FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.LanAdc)]
[FirmwareIdIdentify(FirmwareID.RfLogger)]
[FirmwareIdIdentify(FirmwareID.RfDisplay)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.WifiLogger)]
[FirmwareIdIdentify(FirmwareID.WifiLoggerHCD)]
public class TestDataReset_LanDevices : TestDataReset, ISerializeWriteParameter
{
    public byte[] SerializeWriteParameter()
    {
        return [(byte)TestCommand];
    }
}
