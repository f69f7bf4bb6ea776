/*
 * Probe acquisitions pin Index and adjust info to 0 and discard any assigned index, but store the
 * date and reference value.
 */
using System.Xml.Serialization;

namespace galsaVex.Driver.AcquireUser;

public abstract class AcquireDataUser_Probe : AcquireDataUser
{
    public override byte Index { get => 0; set { } }

    public override byte GetAdjustInfo => 0;

    public override DateTime AcquireDate { get; set; }

    public override float RefValue { get; set; }
}
