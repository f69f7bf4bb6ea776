/*
 * Reads output calibration data from HF3A and HF32A probes through a Modbus test command. The
 * request is the command byte. The answer is a leading byte, then a run of calibration points,
 * then two fixed-length text fields with the reference model and serial. The number of points is
 * derived from the answer length, and each point becomes an OutputCalibrationPoint.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Driver;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test;
[ClassNiceName($"Test: Read output calibration data")]
[ModbusReadCmd(ModBusCommand.Test)]
public abstract class TestDataReadOutputCalibrationData : TestData
{
    private const byte ReadOutputCalibrationDataTestNumber = 59;
    [XmlIgnore]
    public override TestCommand_Modbus TestCommand => TestCommand_Modbus.Sleep;
    public OutputCalibrationPoint[] CalibrationPoints { get; set; }
    public string ReferenceModel { get; set; }
    public string ReferenceSerial { get; set; }
}

[FirmwareIdIdentify(FirmwareID.HF3A)]
[FirmwareIdIdentify(FirmwareID.HF32A)]
public class TestDataReadOutputCalibrationData_HF3A : TestDataReadOutputCalibrationData, ISerializeReadParameter, IDeserializeReadAnswer
{
    /// <summary>
    /// These are the lengths of the two trailing text fields. They also enter the point count, so
    /// changing one changes how many points are parsed.
    /// </summary>
    private const int ReferenceModelLength = 20;
    private const int ReferenceSerialLength = 20;

    public byte[] SerializeReadParameter()
    {
        using (MemoryStream items = new MemoryStream())
        {
            items.Write((byte)TestCommand);
            return items.ToArray();
        }
    }

    public void DeserializeReadAnswer(byte[] data)
    {
        using (MemoryStream items = new MemoryStream(data))
        {
            items.ReadByte();

            // The point count is what is left after the leading byte and both text fields, divided
            // by 10 bytes per point. For example, an 81-byte answer gives (81 - 20 - 20 - 1) / 10
            // = 4 points. Integer division drops any remainder.
            int pointCount = (int)((items.Length - ReferenceModelLength - ReferenceSerialLength - items.Position) / 10);
            this.CalibrationPoints = new OutputCalibrationPoint[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                var outputNumber = (DacNumber)items.ReadByte();
                var range = (OutputRange)(byte)items.ReadByte();
                var setpoint = items.ReadFloat();
                var measuredValue = items.ReadFloat();
                this.CalibrationPoints[i] = new OutputCalibrationPoint()
                {
                    Output = outputNumber,
                    Range = range,
                    Setpoint = setpoint,
                    MeasuredValue = measuredValue
                };
            }
            this.ReferenceModel = items.ReadString(ReferenceModelLength);
            this.ReferenceSerial = items.ReadString(ReferenceSerialLength);
        }
    }
}

public class OutputCalibrationPoint
{
    public DacNumber Output { get; set; }
    public OutputRange Range { get; set; }
    public float Setpoint { get; set; }
    public float MeasuredValue { get; set; }
}
