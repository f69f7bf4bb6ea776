/*
 * Empty EEPROMData_Probe subclass for the HF3A and HF32A firmware IDs. It carries the same Modbus
 * EEPROM commands plus an AddTimeout(500) attribute.
 */
using galsaVex.Attributes;
using galsaVex.Config;
using galsaVex.Driver.Base;
using galsaVex.Enums;
using galsaVex.PortDriver;

namespace galsaVex.Driver.EEPROM
{
    [FirmwareIdIdentify(Enums.FirmwareID.HF32A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    [ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
    [AddTimeout(500)]
    public class EEPROMData_HF3A : EEPROMData_Probe
    {
    }
}
