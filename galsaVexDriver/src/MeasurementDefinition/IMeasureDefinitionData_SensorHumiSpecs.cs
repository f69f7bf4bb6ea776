/*
 * Humidity sensor spec: one float HumiSensorHub and five float factors, A0 through A4, all
 * settable.
 */
namespace galsaVex.Driver.MeasurementDefinition
{
    public interface IMeasureDefinitionData_SensorHumiSpecs
    {
        float HumiSensorHub { get; set; }
        float HumiSensorFactorA0 { get; set; }
        float HumiSensorFactorA1 { get; set; }
        float HumiSensorFactorA2 { get; set; }
        float HumiSensorFactorA3 { get; set; }
        float HumiSensorFactorA4 { get; set; }
    }
}
