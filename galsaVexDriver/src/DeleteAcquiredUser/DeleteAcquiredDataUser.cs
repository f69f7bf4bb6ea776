/*
 * Abstract contract for deleting user-acquired data: subclasses fix the measure point type and
 * supply the index, adjust-info and delete-index bytes.
 */
using System;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.DeleteAcquiredUser
{
  public abstract class DeleteAcquiredDataUser : IDeleteAcquiredDataUser_Base
  {
    public abstract MeasurePointType ValueType { get; }

    public abstract byte Index { get; set; }

    // Not supportet (fix = 0)
    public abstract byte GetAdjustInfo { get; }

    public abstract byte DeleteIndex { get; set; }
  }
}
