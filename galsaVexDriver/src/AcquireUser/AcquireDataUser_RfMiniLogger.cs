/*
 * RF mini logger acquisitions pin Index to 0 and ignore assignments to it, report adjust info as
 * 0, and store the date and reference value.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser;

public abstract class AcquireDataUser_RfMiniLogger : AcquireDataUserRf
{
    public override byte Index { get => 0; set { } }

    public override byte GetAdjustInfo => 0;

    public override DateTime AcquireDate { get; set; }

    public override float RefValue { get; set; }
}
