/*
 * Fixes the value type to temperature for probe acquisitions.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser;

public abstract class AcquireDataUserTemp_Probe : AcquireDataUser_Probe
{
    public override MeasurePointType ValueType => MeasurePointType.Temp;
}
