/*
 * Builds the Modbus payload that deletes the ADC adjustment of one input on the WLAN logger
 * firmware. Unlike the adjust request it carries no reference value, so SerializeWriteParameter
 * returns exactly two bytes: version 1 and the input cast to a byte.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using System;

namespace galsaVex.Driver.AdjustADC
{
    [ModbusWriteCmd(ModBusCommand.DeleteAdjustAdc)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    public class DeleteAdjustAdc_WlanLogger : DeleteAdjustAdc, ISerializeWriteParameter
    {
        #region Public properties
        public override byte Version
        {
            get { return 1; }
        }

        public override AdjustADCWlanMode Input
        {
            get;
            set;
        }

        #endregion

        #region <ISerializeWriteParameter> interface


        public byte[] SerializeWriteParameter()
        {
            using (MemoryStream wrParam = new MemoryStream())
            {
                wrParam.WriteByte(Version);
                wrParam.WriteByte((Byte)Input);
                return wrParam.ToArray();
            }
        }
        #endregion

    }
}
