/*
 * Empty EEPROMData subclass whose attributes name three firmware IDs and the Modbus ReadEeprom and
 * WriteEeprom commands.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.EEPROM
{
    [FirmwareIdIdentify(Enums.FirmwareID.Clip_DiffPress)]
    [FirmwareIdIdentify(Enums.FirmwareID.Clip_CO2)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF5A_Kabel)]
    [ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
    public class EEPROMData_Clip : EEPROMData
    {
    }
}
