/*
 * Fixes the value type to temperature for RF logger acquisitions.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser ;

public abstract class AcquireDataUser_RfLoggerTemp : AcquireDataUser_RfLogger
{
    public override MeasurePointType ValueType => MeasurePointType.Temp;
}
