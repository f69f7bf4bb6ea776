/*
 * Defines the adjust/clear analog output test for the Modbus Test write command. The caller sets
 * Date and the AdjustClear Command. A subclass stores the device's answer in one state byte, and
 * the flag properties read single bits of it.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Test
{
    [ClassNiceName("Test: Adjust/Clear analog output")]
    [ModbusWriteCmd(ModBusCommand.Test)]
    public abstract class TestDataClearOutput : TestData
    {
        #region Constants

        private const byte ClearOutputDataTestNumber = 46;

        #endregion Constants

        #region Properties

        #region Public properties

        public override TestCommand_Modbus TestCommand { get { return TestCommand_Modbus.ClearOutput; } }

        public System.DateTime Date { get; set; }

        public AdjustClear Command { get; set; }

        #region Public State Properties

        /// <summary>
        /// The setter is protected, so only subclass deserialization changes the state byte.
        /// </summary>
        public AdjustFlag State { get => (AdjustFlag)m_State; protected set => m_State = (byte)value; }
        /// <summary>
        /// Each flag reads one bit of m_State: bit 0 is Error, bit 1 AcquireError, bit 2
        /// AdjustError, bit 3 AdjustErrorSecondMissing and bit 4 DeleteError. For example, a state
        /// of 5 sets Error and AdjustError.
        /// </summary>
        public bool Error => (this.m_State & 1) > 0;
        public bool AcquireError => (this.m_State & 2) > 0;
        public bool AdjustError => (this.m_State & 4) > 0;
        public bool AdjustErrorSecondMissing => (this.m_State & 8) > 0;
        public bool DeleteError => (this.m_State & 16) > 0;

        #endregion Public State Properties

        #endregion Public properties

        #region Private fields

        private byte m_State;

        #endregion Private fields

        #endregion Properties
    }
}
