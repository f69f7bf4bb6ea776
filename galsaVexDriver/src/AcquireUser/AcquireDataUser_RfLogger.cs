/*
 * RF logger acquisitions keep an assignable index, store the date and reference value, and report
 * adjust info as 0.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireUser;

public  abstract class AcquireDataUser_RfLogger : AcquireDataUserRf
{
    public override byte Index { get; set; }

    public override byte GetAdjustInfo => 0;

    public override DateTime AcquireDate { get; set; }

    public override float RefValue { get; set; }
}
