/*
 * Standalone Modbus factory-reset request for the LAN PT100, RF PT100, LAN ADC and Wi-Fi loggers,
 * where callers choose the value type and index.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustFactory;

[ClassNiceName("Reset factory adjust")]
[ModbusWriteCmd(ModBusCommand.ResetAdjustFactory)]
[FirmwareIdIdentify(FirmwareID.LanLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.RfLoggerPT100)]
[FirmwareIdIdentify(FirmwareID.LanAdc)]
[FirmwareIdIdentify(FirmwareID.WifiLogger)]
public class ResetAdjustDataFactory_Lan : ISerializeWriteParameter {
    public MeasurePointType ValueType { get; set; }
    public byte Index { get; set; }
    public byte GetAdjustInfo => 0;
    /// <summary>
    /// This class does not derive from ResetAdjustDataFactory, so no constructor stamps this value.
    /// It holds DateTime's default until assigned.
    /// </summary>
    public DateTime ResetDate { get; set; }

    /// <summary>
    /// Writes the value type, Index, adjust info 0 and ResetDate through Write overloads rather
    /// than WriteByte, with no timeout or command prefix.
    /// </summary>
    public byte[] SerializeWriteParameter() {
        using var stream = new MemoryStream();
        stream.Write((byte)ValueType);
        stream.Write(Index);
        stream.Write(GetAdjustInfo);
        stream.Write(ResetDate);
        return stream.ToArray();
    }
}
