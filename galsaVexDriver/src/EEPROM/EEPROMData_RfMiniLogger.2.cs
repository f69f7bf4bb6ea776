/*
 * Memberless EEPROMData subtype tagged with the Modbus EEPROM read and write commands for the six
 * RF mini logger firmware IDs listed.
 */
using galsaVex.Attributes;
using galsaVex.Enums;

namespace galsaVex.Driver.EEPROM
{
  [ModbusReadCmd(ModBusCommand.ReadEeprom)]
  [ModbusWriteCmd(ModBusCommand.WriteEeprom)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLoggerDi)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinHT)]
  [FirmwareIdIdentify(FirmwareID.RfMiniLoggerIxdalinBT)]
  public class EEPROMData_RfMiniLogger : EEPROMData
  {
  }
}
