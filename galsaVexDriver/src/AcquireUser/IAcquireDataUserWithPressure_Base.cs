/*
 * User acquire contract holding one settable float PressureMeasureValue.
 */
namespace galsaVex.Driver.AcquireUser
{
    public interface IAcquireDataUserWithPressure_Base
    {
        float PressureMeasureValue { get; set; }
    }
}
