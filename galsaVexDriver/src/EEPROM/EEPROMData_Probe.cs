/*
 * Empty EEPROMData subclass whose attributes list seven probe firmware IDs with the Modbus
 * ReadEeprom and WriteEeprom commands. The compensation classes create it as their paged command,
 * setting Address, Length and Data.
 */
using galsaVex.Attributes;

namespace galsaVex.Driver.EEPROM
{
    [FirmwareIdIdentify(Enums.FirmwareID.HCD)]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD_IC)]
    [FirmwareIdIdentify(Enums.FirmwareID.HCD_LDP)]
    [FirmwareIdIdentify(Enums.FirmwareID.TCD)]
    [FirmwareIdIdentify(Enums.FirmwareID.HC2A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HC2AHeated)]
    [FirmwareIdIdentify(Enums.FirmwareID.Analog_Frontend)]
    [ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
    public class EEPROMData_Probe : EEPROMData
    {
    }
}
