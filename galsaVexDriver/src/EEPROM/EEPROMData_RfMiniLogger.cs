/*
 * Empty EEPROMData subclass whose attributes list the six RfMiniLogger firmware IDs, the same set
 * the RfMiniLogger delete-log-data class uses, together with the Modbus ReadEeprom and WriteEeprom
 * commands.
 */
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.PortDriver;

namespace galsaVex.Driver.EEPROM
{
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerDi)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerAdc)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerLight)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinHT)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerIxdalinBT)]
    [ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
    public class EEPROMData_RfMiniLogger : EEPROMData
    {
    }
}
