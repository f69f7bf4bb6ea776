/*
 * Fixes the value type to humidity for probe acquisitions.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser;

public abstract class AcquireDataUserHumi_Probe : AcquireDataUser_Probe
{
    public override MeasurePointType ValueType => MeasurePointType.Humi;
}
