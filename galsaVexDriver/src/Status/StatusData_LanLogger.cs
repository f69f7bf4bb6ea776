/*
 * Turns the status answer of the LAN logger firmware variants into typed properties. The
 * attributes link the class to the read-status Modbus command and to the firmware IDs it decodes.
 * DeserializeReadAnswer reads one MemoryStream from the start, so the order of its reads is the
 * byte layout of the answer.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status;

[ModbusReadCmd(ModBusCommand.ReadStatus)]
[FirmwareIdStatusIdIdentify(FirmwareID.LanLogger, 1)]
[FirmwareIdStatusIdIdentify(FirmwareID.LanLoggerD, 1)]
[FirmwareIdStatusIdIdentify(FirmwareID.LanLoggerPT100, 1)]
[FirmwareIdIdentify(FirmwareID.LanAdc)]
public class StatusData_LanLogger : StatusData, IStatusData_OnlineMode, IStatusData_Log, IStatusData_DeviceTime, IDeserializeReadAnswer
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
    /// Each read advances the shared stream, so moving, adding or dropping one read shifts every
    /// field after it.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new MemoryStream(data);

        // Casting to the enum does not check the byte, so a value with no named member is stored
        // as is.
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
        UsedMemory = ms.ReadUInt();
        TotalMemory = ms.ReadUInt();
    }
}
