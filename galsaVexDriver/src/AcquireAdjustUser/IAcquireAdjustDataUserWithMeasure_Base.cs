/*
 * User-side counterpart with the same single settable float MeasureValue.
 */
namespace galsaVex.Driver.AcquireAdjustUser
{
    public interface IAcquireAdjustDataUserWithMeasure_Base
    {
        float MeasureValue { get; set; }
    }
}
