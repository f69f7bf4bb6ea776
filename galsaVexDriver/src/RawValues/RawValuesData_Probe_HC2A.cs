/*
 * Decodes the raw-values read answer shared by HC2A, HF32A and HF3A firmware into humidity and
 * temperature fields. One method reads the byte array sequentially. It fills a humidity block of
 * one uint counter and seven floats, then a temperature block of one uint counter and four floats.
 */
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.RawValues;

[ModbusReadCmd(ModBusCommand.ReadRawValues)]
[FirmwareIdIdentify(FirmwareID.HC2A)]
[FirmwareIdIdentify(FirmwareID.HF32A)]
[FirmwareIdIdentify(FirmwareID.HF3A)]
public class RawValuesData_Probe_HC2A : RawValuesData, IDeserializeReadAnswer {

    public uint HumiCounts { get; set; }
    
    public float HumiDef { get; set; }
    
    public float HumiSensorTK { get; set; }
    
    public float HumiFactAdj { get; set; }
    
    public float HumiFactTK { get; set; }
    
    public float HumiUserAdj { get; set;  }
    
    public float HumiUserTK { get; set; }
    
    public float HumiRaw { get; set; }
    
    public uint TempCounts { get; set; }
    
    public float TempRes { get; set; }
    
    public float TempRaw { get; set; }
    
    public float TempFactAdj { get; set; }
    
    public float TempValue { get; set; }

    /// <summary>
    /// The wire order differs from the declaration order. HumiRaw comes right after the counter,
    /// and the three adjust values come before the three TK values. Any change must follow these
    /// reads, not the property list.
    /// </summary>
    public void DeserializeReadAnswer(byte[] data) {
        using (var stream = new MemoryStream(data)) {
            HumiCounts = stream.ReadUInt();
            HumiRaw = stream.ReadFloat();
            HumiDef = stream.ReadFloat();
            HumiFactAdj = stream.ReadFloat();
            HumiUserAdj = stream.ReadFloat();
            HumiSensorTK = stream.ReadFloat();
            HumiFactTK = stream.ReadFloat();
            HumiUserTK = stream.ReadFloat();
            TempCounts = stream.ReadUInt();
            TempRes = stream.ReadFloat();
            TempRaw = stream.ReadFloat();
            TempFactAdj = stream.ReadFloat();
            TempValue = stream.ReadFloat();
        }
    }
}
