/*
 * Factory record for firmware id WifiLogger. It replaces the single device type byte with an int
 * of DeviceTypeFlags and adds a MAC, battery comparator and ADC settings, a soft AP SSID prefix,
 * battery-powered Modbus timing, an order code and two low battery thresholds. It has no adjust
 * block. SerializeWriteParameter and DeserializeReadAnswer walk the same order, with the two
 * strings held at fixed widths of 22 and 20, so every later field depends on those widths
 * matching. It is tagged with Modbus factory commands and with FirmwareIdPropertyIdIdentify rather
 * than the factory-id attribute used by the other records here.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Factory;

[ModbusReadCmd(ModBusCommand.ReadFactory)]
[ModbusWriteCmd(ModBusCommand.WriteFactory)]
[FirmwareIdPropertyIdIdentify(FirmwareID.WifiLogger, 1)]
public class FactoryData_WifiLogger : FactoryData, IFactoryData_BatterySettings, IFactoryData_MAC, IFactoryData_DeviceTypeFlags,
    IFactoryData_LowBattThresholdAlkaline, IFactoryData_LowBattThresholdLithium, IDeserializeReadAnswer, ISerializeWriteParameter
{
    /// <summary>
    /// Backing store for DeviceTypeFlags. MUSTBESET is OR'd in on set and again on get, so the flag
    /// is present whatever is assigned; for example, assigning 0 reads back as MUSTBESET alone.
    /// </summary>
    private DeviceTypeFlags _deviceTypeFlags;

    /// <summary>
    /// DeviceType is fixed to Unknown and assignments are ignored; the device kind is carried by
    /// DeviceTypeFlags instead, and that is what gets serialized.
    /// </summary>
    public override DeviceType DeviceType { get => DeviceType.Unknown; set{} }
    public DeviceTypeFlags DeviceTypeFlags { get => _deviceTypeFlags | DeviceTypeFlags.MUSTBESET; set => _deviceTypeFlags = value | DeviceTypeFlags.MUSTBESET; }
    /// <summary>
    /// Int view of the flags with MUSTBESET included, the same value written as an int at the start
    /// of the payload.
    /// </summary>
    public int DeviceTypeFlagsNumeric => (int)DeviceTypeFlags;

    public override ushort PCBNumber { get; set; }
    public override ushort PCBVersion { get; set; }
    public override uint Serial { get; set; }

    public PhysicalAddress MAC { get; set; }

    public override byte RPCId { get; set; }
    public override DateTime RPCDate { get; set; }

    public override byte HWTestId { get; set; }
    public override DateTime HWTestDate { get; set; }

    public override byte EndtestId { get; set; }
    public override DateTime EndtestDate { get; set; }

    public ushort BattComparatorThreshold { get; set; }
    public ushort BattADCThreshold { get; set; }
    public ushort BattHysteresis { get; set; }
    public short BattTempCoeff { get; set; }

    public string SoftApSSIDPrefix { get; set; }

    public byte BattPoweredModbusMinWakeTimeMinutes { get; set; }
    public byte BattPoweredModbusSleepDelayMinutes { get; set; }
    public string OrderCode { get; set; }

    public float LowBattThresholdAlkaline { get; set; }
    public float LowBattThresholdLithium { get; set; }

    public byte[] SerializeWriteParameter()
    {
        using var stream = new MemoryStream();

        //Device Group
        stream.Write((int)DeviceTypeFlags);
        stream.Write(PCBNumber);
        stream.Write(PCBVersion);
        stream.Write(Serial);

        //Device Specific
        stream.Write(MAC);

        //Factory
        stream.Write(RPCId);
        stream.Write(RPCDate);

        stream.Write(HWTestId);
        stream.Write(HWTestDate);

        stream.Write(EndtestId);
        stream.Write(EndtestDate);

        stream.Write(BattComparatorThreshold);
        stream.Write(BattADCThreshold);
        stream.Write(BattHysteresis);
        stream.Write(BattTempCoeff);

        // This width of 22 must equal the one passed to ReadString; the order code below uses 20
        // in the same way.
        stream.Write(SoftApSSIDPrefix, 22);

        stream.Write(BattPoweredModbusMinWakeTimeMinutes);
        stream.Write(BattPoweredModbusSleepDelayMinutes);

        stream.Write(OrderCode, 20);
        stream.Write(LowBattThresholdAlkaline);
        stream.Write(LowBattThresholdLithium);

        return stream.ToArray();
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using var stream = new MemoryStream(data);

        //Device Group
        DeviceTypeFlags = (DeviceTypeFlags)stream.ReadInt();
        PCBNumber = stream.ReadUShort();
        PCBVersion = stream.ReadUShort();
        Serial = stream.ReadUInt();

        //Device Specific
        MAC = stream.ReadMAC();

        //Factory
        RPCId = stream.ReadBYTE();
        RPCDate = stream.ReadDateTime();

        HWTestId = stream.ReadBYTE();
        HWTestDate = stream.ReadDateTime();

        EndtestId = stream.ReadBYTE();
        EndtestDate = stream.ReadDateTime();

        BattComparatorThreshold = stream.ReadUShort();
        BattADCThreshold = stream.ReadUShort();
        BattHysteresis = stream.ReadUShort();
        BattTempCoeff = stream.ReadShort();

        SoftApSSIDPrefix = stream.ReadString(22);

        BattPoweredModbusMinWakeTimeMinutes = stream.ReadBYTE();
        BattPoweredModbusSleepDelayMinutes = stream.ReadBYTE();

        OrderCode = stream.ReadString(20);

        LowBattThresholdAlkaline = stream.ReadFloat();
        LowBattThresholdLithium = stream.ReadFloat();
    }
}
