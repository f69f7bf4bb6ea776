/*
 * User acquire contract holding one settable float TempMeasureValue.
 */
namespace galsaVex.Driver.AcquireUser
{
    public interface IAcquireDataUserWithTemp_Base
    {
        float TempMeasureValue { get; set; }
    }
}
