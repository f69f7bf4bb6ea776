/*
 * Forms the init request of the Wlan log download: sub-command 0x01 followed by From and To. Its
 * answer is reduced to a single read status.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using galsaVex.Model;

namespace galsaVex.Driver.Log;

[ModbusReadCmd(ModBusCommand.ReadLogData)]
[AddTimeout(10000)] // Der LanLogger benötigt für die Init Zeit, deswegen wird hier der Timeout angepasst.
public class LogData_WlLanLogger_Init : ISerializeReadParameter, IDeserializeReadAnswer
{
    public DateTime From { get; set; }
    public DateTime To { get; set; }
    public LogDataReadStatus Status { get; set; }

    public byte[] SerializeReadParameter()
    {
        using var strm = new MemoryStream();
        // The leading byte 0x01 marks the init step; the page read request in
        // LogData_wlanLogger_Read sends 0x02.
        strm.WriteByte(0x01);
        strm.Write(From);
        strm.Write(To);
        return strm.ToArray();
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        // Only the first answer byte is used; it is cast straight to LogDataReadStatus.
        Status = (LogDataReadStatus)data[0];
    }
}
