/*
 * User-side counterpart with one settable float TempMeasureValue.
 */
namespace galsaVex.Driver.AcquireAdjustUser
{
    public interface IAcquireAdjustDataUserWithTemp_Base
    {
        float TempMeasureValue { get; set; }
    }
}
