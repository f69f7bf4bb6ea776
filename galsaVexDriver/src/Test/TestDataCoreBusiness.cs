/*
 * Declares the base class for test data tied to a core business test command.
 */
using galsaVex.Enums;

namespace galsaVex.Driver.Test
{
    public abstract class TestDataCoreBusiness
    {
        public abstract TestCommand_Modbus_CoreBusiness TestCommand { get; }
    }
}
