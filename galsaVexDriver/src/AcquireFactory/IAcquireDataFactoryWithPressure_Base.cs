/*
 * Factory acquire contract holding one settable float PressureMeasureValue.
 */
namespace galsaVex.Driver.AcquireFactory
{
    public interface IAcquireDataFactoryWithPressure_Base
    {
        float PressureMeasureValue { get; set; }
    }
}
