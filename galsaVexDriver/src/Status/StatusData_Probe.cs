/*
 * Decodes the probe status answer into typed properties. HCD is listed under a status-ID attribute
 * and ServiceClip under a property-ID attribute. Unlike the logger layouts, PowerupTime comes
 * before the two flags, and there are no time or memory fields.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Status;

[ModbusReadCmd(ModBusCommand.ReadStatus)]
[FirmwareIdStatusIdIdentify(FirmwareID.HCD, 1)]
[FirmwareIdPropertyIdIdentify(FirmwareID.ServiceClip, 1)]
public class StatusData_Probe : StatusData, IStatusData_OnlineMode, IStatusData_PowerupTimeShort, IDeserializeReadAnswer
{
    public override DeviceType DeviceType { get; set; }
    public override ushort PropertyId { get; set; }
    public override FirmwareID FirmwareId { get; set; }
    public override ushort FirmwareVersion { get; set; }
    public ushort PowerupTime { get; set; }
    public bool OnlineMode { get; set; }
    public override bool WriteProtected { get; set; }

    public void DeserializeReadAnswer(byte[] data)
    {
        using MemoryStream ms = new MemoryStream(data);

        DeviceType = (DeviceType)ms.ReadBYTE();
        PropertyId = ms.ReadUShort();
        FirmwareId = (FirmwareID)ms.ReadUShort();
        FirmwareVersion = ms.ReadUShort();
        // Because this is read before OnlineMode and WriteProtected, the flags start later in this
        // answer than in the logger answers.
        PowerupTime = ms.ReadUShort();
        OnlineMode = ms.ReadBool();
        WriteProtected = ms.ReadBool();
    }
}
