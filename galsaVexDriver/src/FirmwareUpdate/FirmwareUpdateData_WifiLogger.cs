/*
 * Firmware upload for the Wifi logger as a three-phase exchange on the single FirmwareUpdate
 * Modbus command. The phases are told apart by a leading sub-command byte: 0x01 init, 0x02 data,
 * 0x03 end. FirmwareUpdateData_WifiLogger takes a raw binary image from FirmwareData or a .bin
 * file and sends the init message with the image length. It then splits the image into parts of
 * the length the device returns, writes each part and checks its status, and finally sends the end
 * message. Each message class serializes its own request and parses a status byte from the answer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate
{
    using Status = galsaVex.PortDriver.PellaRa.Status;
    [FirmwareIdIdentify(Enums.FirmwareID.WifiLogger)]
    [FirmwareIdIdentify(Enums.FirmwareID.WifiLoggerHCD)]
    [ModbusWriteCmd(Enums.ModBusCommand.FirmwareUpdate)]
    public class FirmwareUpdateData_WifiLogger : FirmwareUpdateData, IObjectCustomWriter
    {
        IObjectCustomReadWriteFunctions _functions;

        public override string FirmwareFile { get; set; }
        public override byte[] FirmwareData { get; set; }

        #region IObjectCustomWriter

        public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
        {
            this._functions = functions;
            return await DoFirmwareUpdate(FirmwareFile);
        }

        #endregion

        /// <summary>
        /// Non-empty FirmwareData wins. Otherwise the file must exist and end in .bin, compared
        /// case-insensitively, or ParameterError is returned before anything is sent.
        /// </summary>
        private async Task<Status> DoFirmwareUpdate(string fileName)
        {
            if (FirmwareData != null && FirmwareData.Length != 0)
            {
                return await DeviceFirmwareUpdate(FirmwareData);
            }
            else
            {
                //Read Firmware
                if (OSImpl.File.Exists(fileName) && System.IO.Path.GetExtension(fileName).Equals(".bin", StringComparison.OrdinalIgnoreCase))
                {
                    var fw_data = OSImpl.File.ReadAllBytes(fileName);
                    return await DeviceFirmwareUpdate(fw_data);
                }
                else
                    return Status.ParameterError;
            }
        }

        private async Task<Status> DeviceFirmwareUpdate(byte[] fwData)
        {
            // The init goes out through Read because FirmwareUpdateData_WifiLogger_Init is a read
            // command with parameters. It sends the total length, and the answer supplies Status
            // and PartLength. Only status 1 lets the upload go on.
            var init = new FirmwareUpdateData_WifiLogger_Init { FirmwareLength = (uint)fwData.Length };
            var status = await _functions.Read(init);
            if (status != Status.NO_ERROR)
                return status;

            if (init.Status != 1)
                return Status.ParameterError;

            //Devide Data into Blocks
            uint blocksize = init.PartLength;

            //Sends Firmware data
            var packages = new List<byte[]>();
            using (var datastream = new System.IO.MemoryStream(fwData))
            {
                // Cuts the image into PartLength-sized parts, with a shorter final part. For 1000
                // bytes and PartLength 256, the parts are 256, 256, 256 and 232.
                while (datastream.Position < datastream.Length)
                {
                    var len = Math.Min(datastream.Length - datastream.Position, blocksize);
                    var arr = datastream.ReadByteArray(len);
                    packages.Add(arr);
                }
            }

            // ipack is declared outside the loop so the code can tell afterwards whether every
            // part was accepted. A break leaves it below packages.Count and gives ParameterError.
            var ipack = 0;
            for (; ipack < packages.Count; ipack++)
            {
                var dataCmd = new FirmwareUpdateData_WifiLogger_Data { Data = packages[ipack] };
                status = await _functions.Write(dataCmd);
                if (status != Status.NO_ERROR
                    || (dataCmd.Status != 1 && ipack < packages.Count - 1) // Only for last block -> Normal Status is 0 "1" indicates that a reset is still needed -> Client sends Reset automatically
                    || (dataCmd.Status != 0 && ipack == packages.Count - 1))
                {
                    break;
                }
                UpdateProgress(ipack, packages.Count);
            }

            if (ipack != packages.Count)
                return Status.ParameterError;

            var endUpdate = new FirmwareUpdateData_WifiLogger_EndUpdate();
            status = await _functions.Write(endUpdate);

            // Progress reaches its full count even when the end message fails; the return value
            // below decides success.
            UpdateProgress(packages.Count, packages.Count);
            // Success needs both a clean transport status and an EndUpdate answer of 1. Anything
            // else becomes WRONG_RESPONSE_VALUE.
            return status == Status.NO_ERROR && endUpdate.Status == 1 ? Status.NO_ERROR : Status.WRONG_RESPONSE_VALUE;
        }
    }

    [ModbusReadCmd(Enums.ModBusCommand.FirmwareUpdate)]
    [AddTimeout(5000)]
    public class FirmwareUpdateData_WifiLogger_Init : ISerializeReadParameter, IDeserializeReadAnswer
    {
        public uint FirmwareLength { get; set; }
        public sbyte Status { get; set; }
        public ushort FirmwareId { get; set; }
        public ushort PartLength { get; set; }

        #region ISerializeReadParameter
        public byte[] SerializeReadParameter()
        {
            using (var c = new System.IO.MemoryStream())
            {
                c.WriteByte(0x01);
                c.Write(FirmwareLength);
                return c.ToArray();
            }
        }
        #endregion

        #region IDeserializeReadAnswer
        /// <summary>
        /// The answer holds a signed status byte, then FirmwareId and PartLength. PartLength sets
        /// the part size for the data phase.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            using (var c = new System.IO.MemoryStream(data))
            {
                this.Status = (sbyte)c.ReadBYTE();
                FirmwareId = c.ReadUShort();
                PartLength = c.ReadUShort();
            }
        }
        #endregion
    }

    [ModbusWriteCmd(Enums.ModBusCommand.FirmwareUpdate)]
    [AddTimeout(5000)]
    public class FirmwareUpdateData_WifiLogger_Data : ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        public byte[] Data { get; set; }
        public sbyte Status { get; set; }

        #region ISerializeWriteParameter

        /// <summary>
        /// The data request is sub-command 0x02 followed by the part bytes unchanged, so each frame
        /// is one byte longer than its part.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var c = new System.IO.MemoryStream())
            {
                c.WriteByte(0x02);
                c.Write(Data, 0, Data.Length);
                return c.ToArray();
            }
        }
        #endregion

        #region IDeserializeWriteAnswer

        /// <summary>
        /// Only the first answer byte is read. Its meaning depends on whether the part was the last
        /// one, as checked in DeviceFirmwareUpdate.
        /// </summary>
        public void DeserializeWriteAnswer(byte[] data)
        {
            using (var c = new System.IO.MemoryStream(data))
            {
                this.Status = (sbyte)c.ReadBYTE();
            }
        }

        #endregion
    }

    [ModbusWriteCmd(Enums.ModBusCommand.FirmwareUpdate)]
    [AddTimeout(5000)]
    public class FirmwareUpdateData_WifiLogger_EndUpdate : ISerializeWriteParameter, IDeserializeWriteAnswer
    {
        public sbyte Status { get; set; }
        #region ISerializeWriteParameter
        /// <summary>
        /// The end request is the single sub-command byte 0x03. The answer status must be 1 for the
        /// upload to count as done.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            using (var c = new System.IO.MemoryStream())
            {
                c.WriteByte(0x03);
                return c.ToArray();
            }
        }
        #endregion

        #region IDeserializeWriteAnswer

        public void DeserializeWriteAnswer(byte[] data)
        {
            using (var c = new System.IO.MemoryStream(data))
            {
                this.Status = (sbyte)c.ReadBYTE();
            }
        }

        #endregion
    }
}
