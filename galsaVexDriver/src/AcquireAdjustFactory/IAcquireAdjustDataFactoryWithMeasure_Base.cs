/*
 * Contract exposing one readable and writable float value, MeasureValue.
 */
namespace galsaVex.Driver.AcquireAdjustFactory
{
    public interface IAcquireAdjustDataFactoryWithMeasure_Base
    {
        float MeasureValue { get; set; }
    }
}
