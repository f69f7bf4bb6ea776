/*
 * Maps two probe EEPROM regions to typed properties: a one-byte hub value at address 212, and a
 * humidity linearization table followed by a version byte starting at address 213. Each class
 * reads by sending EEPROMData_Probe commands through functions.Read and decoding their Data. It
 * writes by serializing its properties into commands for functions.Write. The linearization region
 * moves in pieces of at most 64 bytes, in ascending address order, and stops at the first status
 * other than NO_ERROR.
 */
using galsaVex.Attributes;
using galsaVex.Interfaces;

namespace galsaVex.Driver.EEPROM;
using Status = galsaVex.PortDriver.PellaRa.Status;

#region Hub

[ClassNiceName("Hub")]
[ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
[ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
[FirmwareIdIdentify(Enums.FirmwareID.HCD)]
[FirmwareIdIdentify(Enums.FirmwareID.HCD_IC)]
[FirmwareIdIdentify(Enums.FirmwareID.HCD_LDP)]
public class EEPROMDataHub_Probe : IObjectCustomReader, IObjectCustomWriter
{
    public byte Hub { get; set; }

    public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
    {
        // Reads one byte at 212. Hub is set only on success, so a failed read keeps the previous
        // value.
        EEPROMData_Probe readCmd = new EEPROMData_Probe { Address = 212, Length = 1 };
        var status = await functions.Read(readCmd);

        if (status == Status.NO_ERROR)
        {
            Hub = readCmd.Data[0];
        }

        return status;
    }

    public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
    {
        byte[] data = new byte[] { Hub };

        var writeCmd = new EEPROMData_Probe { Address = 212, Length = Convert.ToByte(data.Length), Data = data };

        return await functions.Write(writeCmd);
    }
}

#endregion Hub

#region HumiLinearity

[ClassNiceName("Humi linearization")]
[ModbusReadCmd(Enums.ModBusCommand.ReadEeprom)]
[ModbusWriteCmd(Enums.ModBusCommand.WriteEeprom)]
[FirmwareIdIdentify(Enums.FirmwareID.HCD)]
[FirmwareIdIdentify(Enums.FirmwareID.HCD_IC)]
[FirmwareIdIdentify(Enums.FirmwareID.HCD_LDP)]
public class EEPROMDataHumiLinearity_Probe : IObjectCustomReader, IObjectCustomWriter
{
    /// <summary>
    /// Table and version share one region: the table starts at 213 and the version byte follows it.
    /// </summary>
    public short[] Linearty { get; set; }
    public byte LinearityVersion { get; set; }

    public async Task<Status> Read(IObjectCustomReadWriteFunctions functions)
    {
        // 203 bytes take four reads, since ceil(203/64) = 4: at 213, 277, 341 and 405, with
        // lengths 64, 64, 64 and 11.
        int readLength = 202 + 1; //  Linearty (202) + LinearityVersion (1)
        int readCnt = Convert.ToInt32(Math.Ceiling(readLength / 64.0));
        var readCmd = new EEPROMData_Probe
        {
            Length = 64,
        };

        var status = Status.NO_ERROR;

        using (var data = new MemoryStream())
        {
            
            for (int i = 0; i < readCnt; i++)
            {
                readCmd.Address = Convert.ToUInt16(213 + (i * 64));
                readCmd.Length = Convert.ToByte(Math.Min(64, readLength - (i * 64)));
                // Each reply's Data is appended in order, so the stream holds the region
                // contiguously from 213.
                status = await functions.Read(readCmd);
                
                if (status != Status.NO_ERROR)
                {
                    break;
                }
                data.Write(readCmd.Data, 0, readCmd.Data.Length);
            }

            // Both properties change only if every piece was read; a failed piece leaves them
            // untouched.
            if (status == Status.NO_ERROR)
            {
                data.Position = 0;
                Linearty = data.ReadShortArray(202);
                LinearityVersion = data.ReadBYTE();
            }
        }

        return status;
    }

    public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
    {
        var writeCmd = new EEPROMData_Probe();
        var status = Status.NO_ERROR;

        using (var ms = new MemoryStream())
        {
            // Serialized in the order Read decodes them, table then version, so a write followed
            // by a read gives back the same values.
            ms.Write(Linearty, 202);
            ms.Write(LinearityVersion);

            ms.Position = 0;
            int c = 0;
            var tmp = new byte[64];

            while ((c = ms.Read(tmp, 0, tmp.Length)) > 0)
            {
                // As in the read loop, the chunk's offset from 213 is the position after the read
                // minus the count read.
                writeCmd.Address = Convert.ToUInt16(213 + (ms.Position - c));
                writeCmd.Length = Convert.ToByte(c);
                writeCmd.Data = new byte[c];
                Array.Copy(tmp, 0, writeCmd.Data, 0, c);

                status = await functions.Write(writeCmd);

                if (status != Status.NO_ERROR)
                {
                    break;
                }

            }
        }
        return status;
    }
}
#endregion HumiLinearity
