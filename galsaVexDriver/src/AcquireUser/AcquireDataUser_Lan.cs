/*
 * LAN acquisitions store the index, date and reference value, while adjust info is always 0.
 */
namespace galsaVex.Driver.AcquireUser;

public abstract class AcquireDataUser_Lan : AcquireDataUser
{
    public override byte Index { get; set; }

    public override byte GetAdjustInfo => 0;

    public override DateTime AcquireDate { get; set; }

    public override float RefValue { get; set; }
}
