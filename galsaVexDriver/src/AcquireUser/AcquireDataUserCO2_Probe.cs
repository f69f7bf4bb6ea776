/*
 * Fixes the value type to CO2 for probe acquisitions.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser;

public abstract class AcquireDataUserCO2_Probe : AcquireDataUser_Probe
{
    public override MeasurePointType ValueType => MeasurePointType.CO2;
}
