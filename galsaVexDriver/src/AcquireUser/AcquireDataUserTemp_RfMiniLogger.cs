/*
 * Fixes the value type to temperature for RF mini logger acquisitions.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser;

public abstract class AcquireDataUserTemp_RfMiniLogger : AcquireDataUser_RfMiniLogger
{
    public override MeasurePointType ValueType => MeasurePointType.Temp;
}
