/*
 * Factory acquire contract holding one settable float TempMeasureValue.
 */
namespace galsaVex.Driver.AcquireFactory
{
    public interface IAcquireDataFactoryWithTemp_Base
    {
        float TempMeasureValue { get; set; }
    }
}
