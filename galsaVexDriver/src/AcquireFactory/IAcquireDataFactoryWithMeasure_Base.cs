/*
 * Factory acquire contract holding one settable float MeasureValue.
 */
namespace galsaVex.Driver.AcquireFactory
{
    public interface IAcquireDataFactoryWithMeasure_Base
    {
        float MeasureValue { get; set; }
    }
}
