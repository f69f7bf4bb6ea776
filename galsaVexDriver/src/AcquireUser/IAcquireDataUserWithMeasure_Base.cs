/*
 * User acquire contract holding one settable float MeasureValue.
 */
namespace galsaVex.Driver.AcquireUser
{
    public interface IAcquireDataUserWithMeasure_Base
    {
        float MeasureValue { get; set; }
    }
}
