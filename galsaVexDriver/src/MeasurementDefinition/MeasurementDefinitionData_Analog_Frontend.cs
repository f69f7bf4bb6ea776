/*
 * Holds the Analog_Frontend measurement definition and converts it to and from the device's binary
 * frame, for use with the ReadMeasureDefinition and WriteMeasureDefinition commands.
 * DeserializeReadAnswer fills the properties from a read answer, and SerializeWriteParameter
 * builds the write frame from them. Both walk the same fields in the same order, so a definition
 * read from the device can be edited and written back. An added or moved field has to be changed
 * in both methods together.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.MeasurementDefinition
{
    [ModbusReadCmd (ModBusCommand.ReadMeasureDefinition)]
    [ModbusWriteCmd (ModBusCommand.WriteMeasureDefinition)]
    [FirmwareIdIdentify (FirmwareID.Analog_Frontend)]
    public class MeasurementDefinitionData_Analog_Frontend : MeasurementDefinitionData,
                                                             IMeasureDefinitionData_HWSpecs,
                                                             IMeasureDefinitionData_PT100Coefficient,
                                                             IDeserializeReadAnswer,
                                                             ISerializeWriteParameter
    {
        /// <summary>
        /// Properties are declared in wire order. Each property's declared type decides how it is
        /// read and written, so changing a type shifts every field after it.
        /// </summary>
        public ushort StartupTime { get; set; }
        public ushort MeasureDuration { get; set; }
        public ushort CurrentConsumption { get; set; }
        public ushort MinSupplyVoltage { get; set; }
        public ushort DacOffset { get; set; }
        public short HSensHighTime { get; set; }
        public short HSensHighTristateTime { get; set; }
        public short HSensLowTime { get; set; }
        public short HSensLowTristateTime { get; set; }
        public byte HSensEndValue { get; set; }
        public byte HSensMeasMode { get; set; }
        public short HSensInterval { get; set; }
        public short DFSensMeasParallelTime { get; set; }
        public byte DFSensMeasTauLevel { get; set; }
        public short DFSensMeasDiscTime { get; set; }
        public byte DFSensMeasMode { get; set; }
        public ushort TSensExcitationTime { get; set; }
        public ushort TSensMeasInterval { get; set; }
        public ushort AdcClock { get; set; }
        public AdcPowerMode AdcPowerMode { get; set; }
        public AdcOsr AdcOsr { get; set; }
        public AdcGain AdcGainCh1 { get; set; }
        public AdcGain AdcGainCh2 { get; set; }
        public AdcGain AdcGainCh3 { get; set; }
        public AdcGain AdcGainCh4 { get; set; }
        public bool AdcEnable { get; set; }
        public double PT100CoeffA { get; set; }
        public double PT100CoeffB { get; set; }
        public double PT100CoeffC { get; set; }
        public float HumiSensorGain { get; set; }

        /// <summary>
        /// Consumes the answer front to back with no length check; any bytes after HumiSensorGain
        /// are ignored.
        /// </summary>
        public void DeserializeReadAnswer (byte[ ] data)
        {
            using var memoryStream = new MemoryStream ( data );
            StartupTime = memoryStream.ReadUShort ( );
            MeasureDuration = memoryStream.ReadUShort ( );
            CurrentConsumption = memoryStream.ReadUShort ( );
            MinSupplyVoltage = memoryStream.ReadUShort ( );
            DacOffset = memoryStream.ReadUShort ( );
            // The HSens timing values are read as signed shorts, unlike the unsigned settings
            // above them.
            HSensHighTime = memoryStream.ReadShort ( );
            HSensHighTristateTime = memoryStream.ReadShort ( );
            HSensLowTime = memoryStream.ReadShort ( );
            HSensLowTristateTime = memoryStream.ReadShort ( );
            HSensEndValue = memoryStream.ReadBYTE ( );
            HSensMeasMode = memoryStream.ReadBYTE ( );
            HSensInterval = memoryStream.ReadShort ( );
            DFSensMeasParallelTime = memoryStream.ReadShort ( );
            DFSensMeasTauLevel = memoryStream.ReadBYTE ( );
            DFSensMeasDiscTime = memoryStream.ReadShort ( );
            DFSensMeasMode = memoryStream.ReadBYTE ( );
            TSensExcitationTime = memoryStream.ReadUShort ( );
            TSensMeasInterval = memoryStream.ReadUShort ( );
            AdcClock = memoryStream.ReadUShort ( );
            // Each enum setting arrives as one byte and is cast without a range check, so an
            // unknown byte stays as an unnamed enum value instead of failing.
            AdcPowerMode = ( AdcPowerMode ) memoryStream.ReadBYTE ( );
            AdcOsr = ( AdcOsr ) memoryStream.ReadBYTE ( );
            AdcGainCh1 = ( AdcGain ) memoryStream.ReadBYTE ( );
            AdcGainCh2 = ( AdcGain ) memoryStream.ReadBYTE ( );
            AdcGainCh3 = ( AdcGain ) memoryStream.ReadBYTE ( );
            AdcGainCh4 = ( AdcGain ) memoryStream.ReadBYTE ( );
            AdcEnable = memoryStream.ReadBool ( );
            // The three PT100 coefficients are doubles and HumiSensorGain is a float, so each is
            // read with its matching reader.
            PT100CoeffA = memoryStream.ReadDouble ( );
            PT100CoeffB = memoryStream.ReadDouble ( );
            PT100CoeffC = memoryStream.ReadDouble ( );
            HumiSensorGain = memoryStream.ReadFloat ( );
        }

        /// <summary>
        /// Virtual so that a derived firmware variant can build a different frame; this version
        /// mirrors DeserializeReadAnswer field for field.
        /// </summary>
        public virtual byte[ ] SerializeWriteParameter ( )
        {
            using var memoryStream = new MemoryStream ( );
            memoryStream.Write ( StartupTime );
            memoryStream.Write ( MeasureDuration );
            memoryStream.Write ( CurrentConsumption );
            memoryStream.Write ( MinSupplyVoltage );
            memoryStream.Write ( DacOffset );
            // The Write overload is chosen from each property's static type, so the bytes written
            // follow each property's declared type.
            memoryStream.Write ( HSensHighTime );
            memoryStream.Write ( HSensHighTristateTime );
            memoryStream.Write ( HSensLowTime );
            memoryStream.Write ( HSensLowTristateTime );
            memoryStream.Write ( HSensEndValue );
            memoryStream.Write ( HSensMeasMode );
            memoryStream.Write ( HSensInterval );
            memoryStream.Write ( DFSensMeasParallelTime );
            memoryStream.Write ( DFSensMeasTauLevel );
            memoryStream.Write ( DFSensMeasDiscTime );
            memoryStream.Write ( DFSensMeasMode );
            memoryStream.Write ( TSensExcitationTime );
            memoryStream.Write ( TSensMeasInterval );
            memoryStream.Write ( AdcClock );
            // Enums are cast to byte explicitly so that each is written as one byte, matching the
            // single-byte reads in DeserializeReadAnswer.
            memoryStream.Write ( ( byte ) AdcPowerMode );
            memoryStream.Write ( ( byte ) AdcOsr );
            memoryStream.Write ( ( byte ) AdcGainCh1 );
            memoryStream.Write ( ( byte ) AdcGainCh2 );
            memoryStream.Write ( ( byte ) AdcGainCh3 );
            memoryStream.Write ( ( byte ) AdcGainCh4 );
            memoryStream.Write ( AdcEnable );
            memoryStream.Write ( PT100CoeffA );
            memoryStream.Write ( PT100CoeffB );
            memoryStream.Write ( PT100CoeffC );
            memoryStream.Write ( HumiSensorGain );
            // ToArray returns the whole stream content regardless of Position, so the full frame
            // comes back.
            return memoryStream.ToArray ( );
        }
    }
}
