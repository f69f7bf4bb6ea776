/*
 * Maps a 485-byte EEPROM block to a version property and a float-array curve: one version byte,
 * then 121 four-byte floats. Read fetches the block in 64-byte pages into a memory stream and
 * decodes it only after every page has arrived. Write serializes the same layout and sends it back
 * in 64-byte pieces. Between the two, the curve stays as raw bytes in Data, and SensorCurve
 * converts those bytes on each access. The derived class reuses all of this but starts the block
 * 64 bytes later.
 */
using System;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.PortDriver.PellaRa;

namespace galsaVex.Driver.EEPROM
{

    [ClassNiceName("Humidity sensor curve")]
    [FirmwareIdIdentify(Enums.FirmwareID.HF3A)]
    [FirmwareIdIdentify(Enums.FirmwareID.HF32A)]
    [ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
    public class EEPROMDataHumiSensorCurve_HC2A : IObjectCustomReader, IObjectCustomWriter
    {
        /// <summary>
        /// Raw curve bytes, 121 floats of 4 bytes each; a successful Read replaces the whole array
        /// and Write sends it unchanged.
        /// </summary>
        private byte[] Data { get; set; }

        public byte SensorCurveVersion { get; set; }

        protected virtual int EepromAddress => 767;

        /// <summary>
        /// Each get returns a freshly decoded array, so changing one of its elements does not touch
        /// Data; assign the whole array back to store changes.
        /// </summary>
        public float[] SensorCurve
        {
            get { return GetTKArray(); }
            set { SetTKArray(1, value); }
        }

        public EEPROMDataHumiSensorCurve_HC2A()
        {
            Data = new byte[121 * 4];
        }

        public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
        {
            // The version byte plus the curve is 1 + 484 = 485 bytes, which gives ceil(485 / 64) =
            // 8 reads: seven of 64 bytes and a last one of 37.
            var readLength = 121 * 4 + 1;
            var readCnt = Convert.ToInt32(Math.Ceiling(readLength / 64.0));
            var readCmd = new EEPROMData_Probe() { Length = 64 };
            var ret = Status.NO_ERROR;
            using (var data = new System.IO.MemoryStream())
            {
                for (var i = 0; i < readCnt; i++)
                {
                    readCmd.Address = Convert.ToUInt16(EepromAddress + (i * 64));
                    readCmd.Length = Convert.ToByte(Math.Min(64, readLength - (i * 64)));
                    ret = await functions.Read(readCmd);
                    if (ret != Status.NO_ERROR)
                        break;

                    data.Write(readCmd.Data, 0, readCmd.Data.Length);
                }


                if (ret == Status.NO_ERROR)
                {
                    // Decoding starts only after every page has arrived, so the version and Data
                    // change together or not at all; a failed page leaves the previous values in
                    // place.
                    data.Position = 0;

                    SensorCurveVersion = data.ReadBYTE();
                    Data = data.ReadByteArray(121 * 4);
                }
            }
            return ret;
        }

        public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
        {
            var writeCmd = new EEPROMData_Probe();

            var ret = Status.NO_ERROR;
            using (var ms = new System.IO.MemoryStream())
            {
                ms.Write(SensorCurveVersion);
                ms.Write(Data, 0, Data.Length);
                ms.Position = 0;
                var c = 0;
                var tmp = new Byte[64];
                while ((c = ms.Read(tmp, 0, tmp.Length)) > 0)
                {
                    // After Read, Position points past the c bytes just taken, so Position - c is
                    // their offset in the block; for 485 bytes this yields writes at +0, +64, ...
                    // +448, the last with 37 bytes.
                    writeCmd.Address = Convert.ToUInt16(EepromAddress + (ms.Position - c));
                    writeCmd.Length = Convert.ToByte(c);
                    writeCmd.Data = new Byte[c];
                    Array.Copy(tmp, 0, writeCmd.Data, 0, c);

                    ret = await functions.Write(writeCmd);
                    // A failed write stops the loop; pieces already sent stay written.
                    if (ret != Status.NO_ERROR)
                        break;
                }
            }
            return ret;
        }

        private float[] GetTKArray()
        {
            var t = new float[121];
            for (int i = 0; i < 121; i++)
            {
                // Entry i comes from bytes i*4 to i*4+3, decoded with BitConverter in the host
                // byte order.
                t[i] = BitConverter.ToSingle(Data, i * 4);
            }
            return t;
        }

        private void SetTKArray(byte offset, float[] value)
        {
            for (int i = 0; i < 121; i++)
            {
                // The value array must hold at least 121 entries; only the first 121 are stored.
                Array.Copy(BitConverter.GetBytes(value[i]), 0, Data, i * 4, 4);
            }
        }
    }

    [FirmwareIdIdentify(Enums.FirmwareID.HC2A)]
    public class EEPROMDataHumiSensorCurve_HC2U : EEPROMDataHumiSensorCurve_HC2A
    {
        /// <summary>
        /// The block starts 64 bytes after the base address of 767.
        /// </summary>
        protected override int EepromAddress => 831;
    }
}
