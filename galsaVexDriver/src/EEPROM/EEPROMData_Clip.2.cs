/*
 * Memberless EEPROMData subtype tagged with the Modbus EEPROM read and write commands for the Clip
 * differential pressure, Clip CO2 and HF5A_Kabel firmware IDs.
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
  [FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
  [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
  [FirmwareIdIdentify(FirmwareID.HF5A_Kabel)]
  public class EEPROMData_Clip : EEPROMData
  {
  }
}
