/*
 * Fixes the value type to light for RF mini logger acquisitions.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser;

public abstract class AcquireDataUserLight_RfMiniLogger : AcquireDataUser_RfMiniLogger
{
    public override MeasurePointType ValueType => MeasurePointType.Light;
}
