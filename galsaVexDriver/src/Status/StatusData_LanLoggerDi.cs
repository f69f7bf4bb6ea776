/*
 * Decodes the status answer of the LanLoggerDi firmware into typed properties, in the same field
 * order as the LAN logger status class. The single MemoryStream is read front to back, so the
 * sequence of reads in DeserializeReadAnswer defines the layout.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status;

[ModbusReadCmd(ModBusCommand.ReadStatus)]
[FirmwareIdStatusIdIdentify(FirmwareID.LanLoggerDi, 1)]
public class StatusData_LanLoggerDi : StatusData, IStatusData_OnlineMode, IStatusData_Log, IStatusData_DeviceTime, IDeserializeReadAnswer
{
    public override DeviceType DeviceType { get; set; }
    public override ushort PropertyId { get; set; }
    public override FirmwareID FirmwareId { get; set; }
    public override ushort FirmwareVersion { get; set; }

    public bool OnlineMode { get; set; }
    public override bool WriteProtected { get; set; }

    public ushort LogInterval { get; set; }
    public DateTime DeviceTime { get; set; }
    public DateTime FirstEntry { get; set; }
    public DateTime LastEntry { get; set; }
    public uint UsedMemory { get; set; }
    public uint TotalMemory { get; set; }

    /// <summary>
    /// Header fields come first: device type, property ID, firmware ID, firmware version, then the
    /// two flags. The logging fields follow them.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new MemoryStream(data);

        DeviceType = (DeviceType)ms.ReadBYTE();
        PropertyId = ms.ReadUShort();
        FirmwareId = (FirmwareID)ms.ReadUShort();
        FirmwareVersion = ms.ReadUShort();
        OnlineMode = ms.ReadBool();
        WriteProtected = ms.ReadBool();
        LogInterval = ms.ReadUShort();
        DeviceTime = ms.ReadDateTime();
        FirstEntry = ms.ReadDateTime();
        LastEntry = ms.ReadDateTime();
        // TotalMemory is the last field read; any bytes after it stay in the stream and are
        // ignored when it is disposed.
        UsedMemory = ms.ReadUInt();
        TotalMemory = ms.ReadUInt();
    }
}
