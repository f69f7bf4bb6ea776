/*
 * Supplies the fixed DeleteAcquired adjust command and 500 ms timeout that the RF logger frame
 * writes first.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredUser
{
  public abstract class DeleteAcquiredDataUserRf : DeleteAcquiredDataUser
  {
    public RfAdjustCommand AdjustCommand { get => RfAdjustCommand.DeleteAcquired; }
    public ushort TimeoutMs { get => 500; }
  }
}
