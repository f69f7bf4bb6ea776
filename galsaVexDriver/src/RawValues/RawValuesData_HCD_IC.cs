/*
 * Decodes the raw-values read answer from HCD_IC firmware into humidity and temperature fields.
 * DeserializeReadAnswer walks the byte array once, front to back, and assigns each property in
 * wire order. The humidity block is three 16-bit counters and five floats. The temperature block
 * is one 32-bit counter, four 16-bit counters and four floats. HumiBase is not on the wire; it is
 * derived from three of the decoded floats.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.RawValues;

[ModbusReadCmd(ModBusCommand.ReadRawValues)]
[FirmwareIdIdentify(FirmwareID.HCD_IC)]
public class RawValuesData_HCD_IC : RawValuesData, IDeserializeReadAnswer {
    public ushort CountsH { get; set; }
    public ushort CountsHdown { get; set; }
    public ushort CountsHup { get; set; }
    public float RawH { get; set; }
    public float Lin { get; set; }
    public float Just { get; set; }
    public float Tk { get; set; }
    public float HumiValue { get; set; }
    /// <summary>
    /// Recomputed on every get from the current values, and Tk and HumiValue are not part of it:
    /// RawH 40.0, Lin 1.5 and Just -0.5 give 41.0.
    /// </summary>
    public float HumiBase { get => RawH + Lin + Just; }
    public uint CountsT { get; set; }
    public ushort CountsTsens { get; set; }
    public ushort CountsToff { get; set; }
    public ushort CountsTar { get; set; }
    public ushort CountsTref { get; set; }
    public float ResT { get; set; }
    public float RawT { get; set; }
    public float AdjT { get; set; }
    public float Temp { get; set; }
    /// <summary>
    /// The order of the reads fixes the layout, so reordering or inserting a statement shifts every
    /// later field.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data) {
        using var stream = new MemoryStream(data);
        CountsH = stream.ReadUShort();
        CountsHdown = stream.ReadUShort();
        CountsHup = stream.ReadUShort();
        RawH = stream.ReadFloat();
        Lin = stream.ReadFloat();
        Just = stream.ReadFloat();
        Tk = stream.ReadFloat();
        HumiValue = stream.ReadFloat();
        
        // Unlike the 16-bit humidity counters, this counter is read as a uint.
        CountsT = stream.ReadUInt();
        CountsTsens = stream.ReadUShort();
        CountsToff = stream.ReadUShort();
        CountsTar = stream.ReadUShort();
        CountsTref = stream.ReadUShort();
        ResT = stream.ReadFloat();
        RawT = stream.ReadFloat();
        AdjT = stream.ReadFloat();
        Temp = stream.ReadFloat();
    }
}
