/*
 * Fixes the value type to ADC for RF logger acquisitions.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser ;

public abstract class AcquireDataUser_RfLoggerAdc : AcquireDataUser_RfLogger
{
    public override MeasurePointType ValueType => MeasurePointType.Adc;
}
