/*
 * Memberless EEPROMData subtype tagged for Modbus EEPROM read and write on the listed probe
 * firmware IDs; the temperature compensation classes use it as their block command, setting its
 * Address, Length and Data.
 */
using galsaVex.Driver.MeasurementsConstValue;
using galsaVex.PortDriver.PellaRa.Data.EEPROM;
using galsaVex.Communication;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Driver.Device;
using galsaVex.PortDriver.LanProtocoll.DLLExtensions;
using galsaVex.PortDriver.PellaRa;
using galsaVex.Interfaces;

namespace galsaVex.Driver.EEPROM
{
  [ModbusReadCmd(ModBusCommand.ReadEeprom)]
  [ModbusWriteCmd(ModBusCommand.WriteEeprom)]
  [FirmwareIdIdentify(FirmwareID.HCD)]
  [FirmwareIdIdentify(FirmwareID.HCD_IC)]
  [FirmwareIdIdentify(FirmwareID.HCD_LDP)]
  [FirmwareIdIdentify(FirmwareID.TCD)]
  [FirmwareIdIdentify(FirmwareID.HC2A)]
  [FirmwareIdIdentify(FirmwareID.HF32A)]
  [FirmwareIdIdentify(FirmwareID.HF3A)]
  public class EEPROMData_Probe : EEPROMData
  {
  }
}
