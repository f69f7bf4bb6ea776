using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Identify;

[ClassNiceName("Identify")]
[ModbusReadCmd(ModBusCommand.ReadIdentify)]
[RfReadCommand(RfCommand.ReadIdentify)]
[AllIdentify]
public class IdentifyData : IDeserializeReadAnswer, ISerializeWriteParameter
{
    public byte IdentifyFormat { get; set; }
    public FirmwareID FirmwareId { get; set; }
    public ushort PropertyId { get; set; } //!< Property Parameter: wird für die Unterscheidung von Geräten innerhalb der FW_Id verwendet
    public ushort FactoryId { get; set; } //!< Factory Id Status: Parameter: wird MUSS für die Fertigungsstand-Ermittlung von Geräten verwendet
    public ushort StatusId { get; set; } //!< Statusregister, gibt an, ob sich das Gerät im Bootloader befindet, bzw. ob niedriegere Fertigungsstände vorliegen

    /// <summary>
    /// Defaults are all 1 with an unknown firmware until an answer is deserialized or Set is
    /// called.
    /// </summary>
    public IdentifyData()
    {
        IdentifyFormat = 1;
        FirmwareId = FirmwareID.Unkown;
        PropertyId = 1;
        FactoryId = 1;
        StatusId = 1;
    }

    /// <summary>
    /// Copies all five fields, so this instance mirrors the other one without sharing a reference
    /// to it.
    /// </summary>
    internal void Set(IdentifyData idnObj)
    {
        IdentifyFormat = idnObj.IdentifyFormat;
        FirmwareId = idnObj.FirmwareId;
        PropertyId = idnObj.PropertyId;
        FactoryId = idnObj.FactoryId;
        StatusId = idnObj.StatusId;
    }

    public override string ToString()
    {
        // Example: firmware 12, property 3, factory 1, status 1 gives "FW12-PROP3-FACT1-STAT1".
        return $"FW{(ushort)FirmwareId}-PROP{PropertyId}-FACT{FactoryId}-STAT{StatusId}";
    }

    /// <summary>
    /// Layout is one format byte followed by four ushorts, 9 bytes in all; SerializeWriteParameter
    /// writes them in the same order.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data)
    {
        using var strm = new MemoryStream(data);
        IdentifyFormat = strm.ReadBYTE();
        FirmwareId = (FirmwareID)strm.ReadUShort();
        PropertyId = strm.ReadUShort();
        FactoryId = strm.ReadUShort();
        StatusId = strm.ReadUShort();
    }

    public byte[] SerializeWriteParameter()
    {
        using var strm = new MemoryStream();
        strm.Write(IdentifyFormat);
        strm.Write((ushort)FirmwareId);
        strm.Write(PropertyId);
        strm.Write(FactoryId);
        strm.Write(StatusId);
        return strm.ToArray();
    }
}
