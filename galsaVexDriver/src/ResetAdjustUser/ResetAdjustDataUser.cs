/*
 * Builds the byte payload for resetting a user adjustment on one measuring point, with one
 * concrete class per point type and device family. The abstract base declares the four values each
 * payload carries and sets ResetDate to the current UTC time when an instance is created. The
 * _Clip and _Probe bases pin Index and GetAdjustInfo to 0, so a concrete class there only picks
 * ValueType. Its attributes name the ResetAdjust Modbus write command and the firmware IDs it
 * covers.
 */
using System;
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetAdjustUser
{
    public abstract class ResetAdjustDataUser : IResetAdjustDataUser_Base
    {
        public abstract Enums.MeasurePointType ValueType { get; }
        public abstract byte Index { get; set; }

        /// <summary>
        /// Third value in every payload; each override in this file returns 0.
        /// </summary>
        public abstract byte GetAdjustInfo { get; }
        public abstract DateTime ResetDate { get; set; }

        public ResetAdjustDataUser() : base()
        {
            // The call reaches the subclass's ResetDate override, which in every class here is an
            // auto-property, so a new instance already holds its creation time in UTC; set
            // ResetDate afterwards to send a different time.
            ResetDate = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// RF flavour of the base: fixes AdjustCommand to ResetAdjust and TimeoutMs to 500, leaving the
    /// four payload values abstract.
    /// </summary>
    public abstract class ResetAdjustDataUserRf : ResetAdjustDataUser
    {
        public Enums.RfAdjustCommand AdjustCommand => Enums.RfAdjustCommand.ResetAdjust;
        public ushort TimeoutMs => 500;
    }


    /// <summary>
    /// Differs from the CO2 Clip class only in the ValueType byte and the firmware ID.
    /// </summary>
    [ClassNiceName("Reset user adjust: diff pressure")]
    [ModbusWriteCmd(Enums.ModBusCommand.ResetAdjust)]
    [FirmwareIdIdentify(Enums.FirmwareID.Clip_DiffPress)]
    [AddTimeout(15000)]
    public class ResetAdjustDataUserDiffPressure_Clip : ResetAdjustDataUser_Clip, ISerializeWriteParameter
    {
        public override Enums.MeasurePointType ValueType => Enums.MeasurePointType.DiffPressure;
        /// <summary>
        /// Layout: ValueType as one byte, then Index and GetAdjustInfo (both 0 from the Clip base)
        /// as one byte each, then ResetDate through the stream's DateTime Write extension. The
        /// Clip, Probe and Temp classes repeat this sequence, so a format change has to be made in
        /// each of them.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var m = new MemoryStream())
            {
                m.WriteByte((byte)ValueType);
                m.WriteByte(Index);
                m.WriteByte(GetAdjustInfo);
                m.Write(ResetDate);
                return m.ToArray();
            }
        }
    }

    [ClassNiceName("Reset user adjust: CO2")]
    [ModbusWriteCmd(Enums.ModBusCommand.ResetAdjust)]
    [FirmwareIdIdentify(Enums.FirmwareID.Clip_CO2)]
    [AddTimeout(15000)]
    public class ResetAdjustDataUserCO2_Clip : ResetAdjustDataUser_Clip, ISerializeWriteParameter
    {
        public override Enums.MeasurePointType ValueType => Enums.MeasurePointType.CO2;
        public byte[] SerializeWriteParameter()
        {
            using (var m = new MemoryStream())
            {
                m.WriteByte((byte)ValueType);
                m.WriteByte(Index);
                m.WriteByte(GetAdjustInfo);
                m.Write(ResetDate);
                return m.ToArray();
            }
        }
    }
    public abstract class ResetAdjustDataUser_Clip : ResetAdjustDataUser
    {
        /// <summary>
        /// Index is fixed at 0 and the setter discards its value, so assigning an index to a Clip
        /// instance never changes the payload.
        /// </summary>
        public override byte Index { get => 0; set { } }
        public override byte GetAdjustInfo { get => 0; }
        public override DateTime ResetDate { get; set; }
    }

    /// <summary>
    /// Here Index is a real auto-property, so the caller chooses which point to reset; unlike the
    /// Clip and Probe classes there is no AddTimeout attribute.
    /// </summary>
    [ClassNiceName("Reset user adjust")]
    [ModbusWriteCmd(Enums.ModBusCommand.ResetAdjust)]
    [FirmwareIdIdentify(Enums.FirmwareID.LanLoggerPT100)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfLoggerPT100)]
    [FirmwareIdIdentify(Enums.FirmwareID.WifiLogger)]
    public class ResetAdjustDataUser_Temp : ResetAdjustDataUser, ISerializeWriteParameter
    {
        public override Enums.MeasurePointType ValueType => Enums.MeasurePointType.Temp;
        public override byte Index { get; set; }
        public override byte GetAdjustInfo { get => 0; }
        public override DateTime ResetDate { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (var m = new MemoryStream())
            {
                // Same field order as the other variants, but written through the Write extension
                // overloads rather than Stream.WriteByte.
                m.Write((byte)ValueType);
                m.Write(Index);
                m.Write(GetAdjustInfo);
                m.Write(ResetDate);
                return m.ToArray();
            }
        }
    }


    /// <summary>
    /// Payload matches the temperature probe class; the firmware lists are the same except that TCD
    /// appears only on the temperature one.
    /// </summary>
    [ClassNiceName("Reset user adjust: humi")]
    [ModbusWriteCmd(Enums.ModBusCommand.ResetAdjust)]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD)]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(Enums.FirmwareID.HC2A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF32A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    [AddTimeout(15000)]
    public class ResetAdjustDataUserHumi_Probe : ResetAdjustDataUser_Probe, ISerializeWriteParameter
    {
        public override Enums.MeasurePointType ValueType => Enums.MeasurePointType.Humi;
        public byte[] SerializeWriteParameter()
        {
            using (var m = new MemoryStream())
            {
                m.WriteByte((byte)ValueType);
                m.WriteByte(Index);
                m.WriteByte(GetAdjustInfo);
                m.Write(ResetDate);
                return m.ToArray();
            }
        }
    }
    [ClassNiceName("Reset user adjust: temp")]
    [ModbusWriteCmd(Enums.ModBusCommand.ResetAdjust)]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD)]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(Enums.FirmwareID.HC2A)]
    [FirmwareIdIdentify(Enums.FirmwareID.TCD)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF32A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    [AddTimeout(15000)]
    public class ResetAdjustDataUserTemp_Probe : ResetAdjustDataUser_Probe, ISerializeWriteParameter
    {
        public override Enums.MeasurePointType ValueType => Enums.MeasurePointType.Temp;
        public byte[] SerializeWriteParameter()
        {
            using (var m = new MemoryStream())
            {
                m.WriteByte((byte)ValueType);
                m.WriteByte(Index);
                m.WriteByte(GetAdjustInfo);
                m.Write(ResetDate);
                return m.ToArray();
            }
        }
    }
    public abstract class ResetAdjustDataUser_Probe : ResetAdjustDataUser
    {
        public override byte Index { get => 0; set { } }
        public override byte GetAdjustInfo { get => 0; }
        public override DateTime ResetDate { get; set; }
    }

    /// <summary>
    /// RF counterpart of the Probe base: Index stays settable, GetAdjustInfo is 0, and
    /// AdjustCommand and TimeoutMs come from ResetAdjustDataUserRf.
    /// </summary>
    public abstract class ResetAdjustDataUser_RfLogger : ResetAdjustDataUserRf
    {
        public override byte Index { get; set; }
        public override byte GetAdjustInfo { get => 0; }
        public override DateTime ResetDate { get; set; }
    }
}
