/*
 * Tags classes with an RF command through three subclasses of one abstract base: read, write and
 * passive-only.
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
    public abstract class RfCommandAttribute : System.Attribute
    {
        /// <summary>
        /// Only the constructor assigns it, so the command stays fixed after construction.
        /// </summary>
        public RfCommand Command { get; private set; }

        public RfCommandAttribute(RfCommand cmd)
        {
            Command = cmd;
        }
    }

    public class RfReadCommandAttribute : RfCommandAttribute
    {
        public RfReadCommandAttribute(RfCommand cmd) : base(cmd) { }
    }

    public class RfWriteCommandAttribute : RfCommandAttribute
    {
        public RfWriteCommandAttribute(RfCommand cmd) : base(cmd) { }
    }

    /// <summary>
    /// Passive-only variant; it adds no members and passes its command straight to the base.
    /// </summary>
    public class RfPassiveOnlyCommandAttribute : RfCommandAttribute
    {
        public RfPassiveOnlyCommandAttribute(RfCommand cmd) : base(cmd) { }
    }
}
