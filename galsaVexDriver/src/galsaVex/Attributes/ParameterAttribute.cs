/*
 * Declares the set of status values and the attributes that tie a property or field to one of
 * them. ParameterAttribute holds exactly one Parameters value, fixed in its constructor.
 * AttributeUsage allows it at most once per member, and derived classes inherit it.
 * AllowRedistributionAttribute applies only to properties and carries no data, so its presence
 * alone is the mark.
 */
using System;

namespace galsaVex.Attributes
{
    /// <summary>
    /// The status values a member of a status class holds.
    /// </summary>
    public enum Parameters
    {
        /// <summary>
        /// Members have no explicit values, so they number from 0 in declaration order; inserting
        /// one into this alphabetical list renumbers every member after it.
        /// </summary>
        ADCAdjust1k,
        ADCAdjust1kDownCount,
        ADCAdjust1kUp,
        ADCAdjust1kUpCount,
        ADCAdjust30k,
        ADCAdjust510k,
        ADCAdjustBattery,
        ADCAdjustOffset,
        AddressRF,
        Channel,
        ConnectedWifiSsid,
        DeviceCount,
        DeviceDateTime,
        DeviceType,
        DeviceTypeFlags,
        EnergyCounter,
        FactoryAdjustCountHumi,
        FactoryAdjustCountPressure,
        FactoryAdjustCountTemp,
        FactoryGainHumi,
        FactoryGainPressure,
        FactoryGainTemp,
        FactoryOffsetHumi,
        FactoryOffsetPressure,
        FactoryOffsetTemp,
        Firmware,
        FirmwareId,
        FirstEntry,
        Interval,
        KanalC520_AdjustCountFactory,
        KanalC520_AdjustCountUser,
        LastEntry,
        MAC,
        MaxTempInternal,
        MaxTempSensor,
        ModuleConnected,
        NTCAdjustPoint1,
        NTCAdjustPoint2,
        NTCOffsetFactory,
        NTCOffsetPoint1,
        NTCOffsetPoint2,
        NetIdRF,
        OnlineMode,
        PcbTemp,
        PcbTempOffset,
        PowerupTime,
        PropertyId,
        ReceiveTime,
        TotalMemory,
        UsedMemory,
        UserAdjustCountHumi,
        UserAdjustCountPressure,
        UserAdjustCountTemp,
        UserGainHumi,
        UserGainPressure,
        UserGainTemp,
        UserOffsetHumi,
        UserOffsetPressure,
        UserOffsetTemp,
        WriteProtected
    }

    /// <summary>
    /// Names the status value that a property or field holds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class ParameterAttribute : Attribute
    {
        /// <summary>
        /// The value is set only here, so an applied attribute always names the same status value.
        /// </summary>
        public ParameterAttribute(Parameters parameter)
        {
            Parameter = parameter;
        }

        /// <summary>
        /// This property has a getter only, so the value cannot change after construction.
        /// </summary>
        public Parameters Parameter { get; }
    }

    /// <summary>
    /// Marks a status value that may be passed on to other receivers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class AllowRedistributionAttribute : Attribute
    {
    }
}
