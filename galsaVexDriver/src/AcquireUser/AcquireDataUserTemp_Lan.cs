/*
 * Fixes the value type to temperature for LAN logger acquisitions.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser;

public abstract class AcquireDataUserTemp_Lan : AcquireDataUser_Lan
{
    public override MeasurePointType ValueType => MeasurePointType.Temp;
}
