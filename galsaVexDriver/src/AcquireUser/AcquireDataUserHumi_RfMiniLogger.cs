/*
 * Fixes the value type to humidity for RF mini logger acquisitions.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser;

public abstract class AcquireDataUserHumi_RfMiniLogger : AcquireDataUser_RfMiniLogger
{
    public override MeasurePointType ValueType => MeasurePointType.Humi;
}
