/*
 * Supplies fixed pauses used between EEPROM write chunks, and binds HF32A and HF3A firmware to the
 * probe EEPROM layout through read and write commands and a 500 timeout attribute.
 */
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.EEPROM
{
    public class EEPROMCommunicationWaiter
    {
        const int StandardDelayBetweenChunks = 10;
        const int LongerDelayBetweenChunks = 15;
        public static async Task WaitBetweenWriteChunks (int cnt)
        {
            var delay = LongerDelayBetweenChunks;
            // A cnt of 32 or less waits 10 ms; a cnt of 33 or more waits 15 ms.
            if ( cnt <= 32 )
            {
                delay = StandardDelayBetweenChunks;
            }

            await Task.Delay (delay);
        }

        public static async Task WaitStandardDelay ()
        {
            await Task.Delay (StandardDelayBetweenChunks);
        }
    }

    [ModbusReadCmd (ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd (ModBusCommand.WriteEeprom)]
    [FirmwareIdIdentify (FirmwareID.HF32A)]
    [FirmwareIdIdentify (FirmwareID.HF3A)]
    [AddTimeout (500)]
    public class EEPROMData_HF3A : EEPROMData_Probe
    {
    }
}
