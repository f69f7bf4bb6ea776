/*
 * RF base that supplies the reset-factory command and a 500 ms timeout to each RF request.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.ResetAdjustFactory;

public abstract class ResetAdjustDataFactoryRf : ResetAdjustDataFactory {
    public RfAdjustCommand AdjustCommand => RfAdjustCommand.ResetAdjustFactory;
    public ushort TimeoutMs => 500;
}
