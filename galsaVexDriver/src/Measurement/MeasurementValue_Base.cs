/*
 * Pairs a measurement point's type and flags with a typed value. The ADC variant fixes the value
 * to int, and both print as type, colon and value.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Measurement
{
    public abstract class MeasurementValue_Base<T>
    {
        public MeasurePointType ValueType { get; set; }
        public MeasurePointFlags ValueFlags { get; set; }
        public T Value { get; set; }

        public override string ToString ( )
        {
            return $"{ValueType}: {Value}";
        }
    }

    public class MeasurementValueAdc : MeasurementValue_Base<int>
    {
        public override string ToString ( )
        {
            return $"{ValueType}: {Value:0}";
        }
    }
}
