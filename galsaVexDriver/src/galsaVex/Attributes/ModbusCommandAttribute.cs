/*
 * Tags classes with a Modbus command, using read and write subclasses of one abstract base.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Attributes
{
    /// <summary>
    /// Each derived attribute may appear at most once per class, and subclasses of a tagged class
    /// inherit it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public abstract class ModbusCommandAttribute : System.Attribute
    {
        /// <summary>
        /// Only the constructor assigns it, so the command stays fixed once the attribute exists.
        /// </summary>
        public ModBusCommand Command { get; private set; }

        public ModbusCommandAttribute(ModBusCommand cmd)
        {
            Command = cmd;
        }
    }

    public class ModbusReadCmdAttribute : ModbusCommandAttribute
    {
        public ModbusReadCmdAttribute(ModBusCommand cmd) : base(cmd) { }
    }

    public class ModbusWriteCmdAttribute : ModbusCommandAttribute
    {
        public ModbusWriteCmdAttribute(ModBusCommand cmd) : base(cmd) { }
    }
}
