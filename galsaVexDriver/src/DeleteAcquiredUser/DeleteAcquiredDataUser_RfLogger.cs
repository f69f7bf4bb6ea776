using System;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.DeleteAcquiredUser
{
  /// <summary>
  /// Base class (not used in devices)
  /// </summary>
  public abstract class DeleteAcquiredDataUser_RfLogger : DeleteAcquiredDataUserRf
  {
    /// <summary>
    /// In radio loggers the channel index can be set.
    /// </summary>
    public override byte Index { get; set; }

    // Not supportet (fix = 0)
    public override byte GetAdjustInfo { get => 0; }

    /// <summary>
    /// Selects which point the command deletes.
    /// </summary>
    public override byte DeleteIndex { get; set; }
  }
}
