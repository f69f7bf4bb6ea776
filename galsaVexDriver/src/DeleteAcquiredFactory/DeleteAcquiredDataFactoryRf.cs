/*
 * Supplies the RF adjust sub-command and a 500 ms timeout to RF delete-factory-acquired variants,
 * whose serializers put the timeout first and the command second.
 */
using galsaVex;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.Enums;

namespace galsaVex.Driver.DeleteAcquiredFactory
{
    public abstract class DeleteAcquiredDataFactoryRf
        : DeleteAcquiredDataFactory
    {
        public RfAdjustCommand AdjustCommand
        {
            get { return RfAdjustCommand.DeleteAcquiredFactory; }
        }

        public ushort TimeoutMs
        {
            get { return 500; }
        }
    }
}
