/*
 * Adds a fixed adjust command and a 500 ms timeout, which RF serializers write ahead of the
 * measurement fields.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.AcquireAdjustFactory
{
    public abstract class AcquireAdjustDataFactoryRf : AcquireAdjustDataFactory
    {
        public RfAdjustCommand AdjustCommand => RfAdjustCommand.AcquireAdjustFactory;
        public ushort TimeoutMs => 500;
    }
}
