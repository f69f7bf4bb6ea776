/*
 * Builds the ADC adjust payload for the WLAN logger firmware as a Modbus write. The caller sets
 * Input and RefValue, and SerializeWriteParameter emits the version byte, the input as one byte,
 * and then the reference value.
 */
using System.IO;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;
using System;

namespace galsaVex.Driver.AdjustADC
{
    [ModbusWriteCmd(ModBusCommand.AdjustADC)]
    [FirmwareIdIdentify(FirmwareID.WifiLogger)]
    public class AdjustAdcData_WlanLogger : AdjustADCDataWlan, ISerializeWriteParameter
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


        public override float RefValue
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
                // The order is fixed as version, input, value. For example, Version 1, Input cast
                // to 2 and RefValue 100 give the bytes 1 and 2, followed by the encoded float.
                wrParam.WriteByte(Version);
                wrParam.WriteByte((Byte)Input);
                wrParam.Write(RefValue);
                return wrParam.ToArray();
            }
        }
        #endregion

    }
}
