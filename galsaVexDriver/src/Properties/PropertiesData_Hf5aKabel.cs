/*
 * Maps the properties block of an HF5A_Kabel device (property id 1 in the firmware attribute) to
 * typed fields and back. DeserializeReadAnswer walks a read answer front to back, and
 * SerializeWriteParameter emits the same fields in the same order for a write. The two methods
 * therefore share one byte layout and must change together. The answer carries one value more than
 * the write: a bitmask of available output types, kept in a private field and exposed only through
 * three read-only flags.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties;

[ModbusReadCmd(ModBusCommand.ReadProperties)]
[ModbusWriteCmd(ModBusCommand.WriteProperties)]
[FirmwareIdPropertyIdIdentify(FirmwareID.HF5A_Kabel, 1)]
public class PropertiesData_Hf5aKabel : PropertiesData, IDeserializeReadAnswer, ISerializeWriteParameter
{
    public ushort PropertyId { get; set; }

    public DacSettings DacSettings { get; set; }
    public ProbeCalculation Calculation { get; set; }
    
    [System.ComponentModel.Category("FixValue")]
    public bool Fix1Enabled { get; set; }

    [System.ComponentModel.Category("FixValue")]
    public float Fix1Value { get; set; }

    [System.ComponentModel.Category("FixValue")]
    public bool Fix2Enabled { get; set; }

    [System.ComponentModel.Category("FixValue")]
    public float Fix2Value { get; set; }

    [System.ComponentModel.Category("FixValue")]
    public bool Fix3Enabled { get; set; }

    [System.ComponentModel.Category("FixValue")]
    public float Fix3Value { get; set; }

    [System.ComponentModel.Category("FixValue")]
    public ErrorValue ValueOnError { get; set; }

    [System.ComponentModel.Category("ADC")]
    public OutputRange OutputRange { get; set; }

    [System.ComponentModel.Category("ADC")]
    public OutputSelection Output1Select { get; set; }

    [System.ComponentModel.Category("ADC")]
    public float Output1ScaleHi { get; set; }

    [System.ComponentModel.Category("ADC")]
    public float Output1ScaleLow { get; set; }

    [System.ComponentModel.Category("ADC")]
    public OutputSelection Output2Select { get; set; }

    [System.ComponentModel.Category("ADC")]
    public float Output2ScaleHi { get; set; }

    [System.ComponentModel.Category("ADC")]
    public float Output2ScaleLow { get; set; }

    public bool LoadCompensation { get; set; }

    public UnitType UnitType { get; set; }

    /// <summary>
    /// Filled only by DeserializeReadAnswer from the last value of the answer and never written
    /// back, so the output-type flags reflect what the device last reported; before any read the
    /// field is zero and all three flags are false.
    /// </summary>
    private byte _OutputType;
    /// <summary>
    /// Each flag tests one bit of _OutputType; for example 0x05 gives Has0_10V true, Has0_20mA
    /// false and Has4_20mA true.
    /// </summary>
    public bool Has0_10V => (_OutputType & 0x01) > 0;
    public bool Has0_20mA => (_OutputType & 0x02) > 0;
    public bool Has4_20mA => (_OutputType & 0x04) > 0;

    public byte[] SerializeWriteParameter()
    {
        // Fields are written in the exact order DeserializeReadAnswer reads them, with each enum
        // cast to a single byte.
        using (MemoryStream ms = new MemoryStream())
        {
            ms.Write(PropertyId);

            ms.Write((byte)DacSettings);
            ms.Write((byte)Calculation);

            ms.Write(Fix1Enabled);
            ms.Write(Fix1Value);

            ms.Write(Fix2Enabled);
            ms.Write(Fix2Value);

            ms.Write(Fix3Enabled);
            ms.Write(Fix3Value);

            ms.Write((byte)ValueOnError);

            ms.Write((byte)OutputRange);

            ms.Write((byte)Output1Select);
            ms.Write(Output1ScaleHi);
            ms.Write(Output1ScaleLow);

            ms.Write((byte)Output2Select);
            ms.Write(Output2ScaleHi);
            ms.Write(Output2ScaleLow);

            ms.Write(LoadCompensation);
            ms.Write((byte)UnitType);

            // ToArray copies the written bytes out before the using block disposes the stream.
            return ms.ToArray();
        }
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using (MemoryStream ms = new MemoryStream(data))
        {
            PropertyId = ms.ReadUShort();

            DacSettings = (DacSettings)ms.ReadBYTE();
            Calculation = (ProbeCalculation)ms.ReadBYTE();

            Fix1Enabled = ms.ReadBool();
            Fix1Value = ms.ReadFloat();

            Fix2Enabled = ms.ReadBool();
            Fix2Value = ms.ReadFloat();

            Fix3Enabled = ms.ReadBool();
            Fix3Value = ms.ReadFloat();

            ValueOnError = (ErrorValue)ms.ReadBYTE();

            OutputRange = (OutputRange)ms.ReadBYTE();

            Output1Select = (OutputSelection)ms.ReadBYTE();
            Output1ScaleHi = ms.ReadFloat();
            Output1ScaleLow = ms.ReadFloat();

            Output2Select = (OutputSelection)ms.ReadBYTE();
            Output2ScaleHi = ms.ReadFloat();
            Output2ScaleLow = ms.ReadFloat();            

            LoadCompensation = ms.ReadBool();
            UnitType = (UnitType)ms.ReadBYTE();

            // Read only here; SerializeWriteParameter stops after UnitType, so this value has no
            // counterpart in the write payload.
            _OutputType = ms.ReadBYTE();
        }
    }
}
