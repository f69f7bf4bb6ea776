/*
 * Builds the write payload for the RF calibration mode command, which carries only the Enable flag
 * as written by the stream's boolean Write extension.
 */
using System;
using System.Linq;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.CalibrationMode
{
    [ClassNiceName("Calibration mode")]
    [RfWriteCommand(RfCommand.CalibrationMode)]
    [AllIdentify]
    public class CalibrationModeData
        :  ISerializeWriteParameter
    {
        public Boolean Enable { get; set; }

        public byte[] SerializeWriteParameter()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write(Enable);
                return ms.ToArray();
            }
        }
    }
}
