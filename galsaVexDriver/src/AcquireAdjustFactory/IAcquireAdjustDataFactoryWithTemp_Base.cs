/*
 * Contract for one readable and writable float value, TempMeasureValue.
 */
namespace galsaVex.Driver.AcquireAdjustFactory
{
    public interface IAcquireAdjustDataFactoryWithTemp_Base
    {
        float TempMeasureValue { get; set; }
    }
}
