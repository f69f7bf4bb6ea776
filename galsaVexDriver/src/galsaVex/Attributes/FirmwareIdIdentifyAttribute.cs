/*
 * Identity keys that match a class to devices. Each attribute carries a firmware ID plus at most
 * one of a property, factory or status ID, with the rest null. Each subclass constructor fixes
 * which optional ID is filled.
 */
using System;
using galsaVex.Enums;

namespace galsaVex.Attributes
{
    /// <summary>
    /// AttributeUsage is itself inherited, so every subclass may also be applied many times. This
    /// is what lets one class list several FirmwareIdIdentify tags.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public abstract class FullIdentifyAttribute : Attribute
    {
        public FullIdentifyAttribute(FirmwareID? firmId, ushort? propId, ushort? factId, ushort? statId)
        {
            // FirmwareId is nullable in this base, but every subclass shown always supplies one.
            FirmwareId = firmId;
            PropertyId = propId;
            FactoryId = factId;
            StatusId = statId;
        }

        public FirmwareID? FirmwareId { get; }

        public ushort? PropertyId { get; }

        public ushort? FactoryId { get; }

        public ushort? StatusId { get; }
    }


    /// <summary>
    /// Firmware-only match: the property, factory and status IDs are all null.
    /// </summary>
    public class FirmwareIdIdentifyAttribute : FullIdentifyAttribute
    {
        public FirmwareIdIdentifyAttribute(FirmwareID firmId) : base(firmId, null, null, null)
        {
        }
    }

    public class FirmwareIdStatusIdIdentifyAttribute : FullIdentifyAttribute
    {
        /// <summary>
        /// Firmware plus status ID.
        /// </summary>
        public FirmwareIdStatusIdIdentifyAttribute(FirmwareID firmId, ushort statId) : base(firmId, null, null,
            statId)
        {
        }
    }

    public class FirmwareIdFactoryIdIdentifyAttribute : FullIdentifyAttribute
    {
        public FirmwareIdFactoryIdIdentifyAttribute(FirmwareID firmId, ushort factoryId) : base(firmId, null,
            factoryId, null)
        {
        }
    }

    public class FirmwareIdPropertyIdIdentifyAttribute : FullIdentifyAttribute
    {
        public FirmwareIdPropertyIdIdentifyAttribute(FirmwareID firmId, ushort propId) : base(firmId, propId,
            null, null)
        {
        }
    }
}
