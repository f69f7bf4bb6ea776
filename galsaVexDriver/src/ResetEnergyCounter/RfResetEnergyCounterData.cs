/*
 * Payload for the ResetEnergyCounter RF write on the listed mini logger firmware: the abstract
 * base only holds CounterValue, and the concrete class serializes that one value through the
 * stream's uint Write extension.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.ResetEnergyCounter
{
    [ClassNiceName("Reset energy counter")]
    public abstract class ResetEnergyCounterData
    {
        /// <summary>
        /// Sent as it stands; an instance whose value was never set sends 0.
        /// </summary>
        public uint CounterValue { get; set; }
    }

    [RfWriteCommand(Enums.RfCommand.ResetEnergyCounter)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerAdc)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerDi)]
    [FirmwareIdIdentify(Enums.FirmwareID.RfMiniLoggerLight)]
    public class ResetEnergyCounterData_RfMiniLogger : ResetEnergyCounterData, ISerializeWriteParameter
    {
        public byte[] SerializeWriteParameter()
        {
            using (var m = new MemoryStream())
            {
                m.Write(CounterValue);
                return m.ToArray();
            }
        }
    }
}
