using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.EEPROM
{
  /// <summary>
  /// EEPROM access for clip devices; all behaviour comes from EEPROMData.
  /// </summary>
  [ModbusReadCmd(ModBusCommand.ReadEeprom)]
  [ModbusWriteCmd(ModBusCommand.WriteEeprom)]
  [FirmwareIdIdentify(FirmwareID.Clip_DiffPress)]
  [FirmwareIdIdentify(FirmwareID.Clip_CO2)]
  [FirmwareIdIdentify(FirmwareID.HF5A_Kabel)]
  public class EEPROMData_Clip : EEPROMData
  {
  }
}
