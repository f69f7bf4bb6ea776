/*
 * Builds the ADC adjust payload for the RF mini logger firmwares named in its attributes, usable
 * as an RF or Modbus write. The caller sets Mode and RefResistorValue, then
 * SerializeWriteParameter packs them into one array.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.AdjustADC
{
    [RfWriteCommand(RfCommand.AdjustADC)]
    [ModbusWriteCmd(ModBusCommand.AdjustADC)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLogger)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerLight)]
    [FirmwareIdIdentify(FirmwareID.RfMiniLoggerAdc)]
    public class AdjustADCData_RfMiniLogger : AdjustADCData, ISerializeWriteParameter
    {
        #region Public properties
        public override AdjustADCMode Mode
        {
            get; set;
        }

        public override float RefResistorValue
        {
            get; set;
        }
        #endregion

        #region <ISerializeWriteParameter> interface

        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream wrParam = new MemoryStream())
            {
                // Mode is cast to a single byte, so only its low eight bits survive. The resistor
                // value follows directly, with no length or separator between the fields.
                wrParam.WriteByte((byte)Mode);
                wrParam.Write(RefResistorValue);
                return wrParam.ToArray();
            }
        }
        #endregion

    }
}
