/*
 * Updates a gateway by sending its compressed firmware in 4096-byte chunks, framed by an Init
 * message and an End message. A readable FirmwareFile replaces FirmwareData before compression.
 * Each step needs both a NO_ERROR transfer status and a true device Status flag, or the sequence
 * stops. A transfer that succeeds but is refused by the device ends as SwException.
 */
using System;
using System.Threading.Tasks;
using galsaVex.Attributes;
using galsaVex.Interfaces;
using galsaVex.PlattformImplementations;

namespace galsaVex.Driver.FirmwareUpdate;
using Status = galsaVex.PortDriver.PellaRa.Status;

[ModbusWriteCmd(Enums.ModBusCommand.FirmwareUpdate)]
[FirmwareIdIdentify(Enums.FirmwareID.StandAloneGateway)]
public class FirmwareUpdateData_SAG : FirmwareUpdateData , IObjectCustomWriter
{
    private const ushort CHUNK_SIZE = 4096;

    public override string FirmwareFile { get; set; }
    public override byte[] FirmwareData { get; set; }

    public async Task<Status> Write(IObjectCustomReadWriteFunctions functions)
    {
        if (OSImpl.File.Exists(this.FirmwareFile))
            this.FirmwareData = OSImpl.File.ReadAllBytes(this.FirmwareFile);

        // Null firmware data becomes an empty array. Then no chunk is sent, chunk.Status stays
        // false, and the result is SwException.
        byte[] data = this.FirmwareData ?? new byte[] { };
        //die Datei ist besser komprimiert...
        data = OSImpl.XMLSerialization.Compress(data);
        //Erst schauen ob der SarioMan oder SAG Daten annimmt
        // FirmwareUpdateData_SAG_Init
        // -> Init(anzahl Datenchunks)
        // -> PageData(chunke) bytes
        // -> End()

        ushort partCount = (ushort)Math.Ceiling(data.Length / (double)CHUNK_SIZE);

        // Example: 10000 compressed bytes give partCount 3, with chunks of 4096, 4096 and 1808
        // bytes.
        FirmwareUpdateData_SAG_Init init = new() { PartCount = partCount };
        var sta = await functions.Write(init);
        if (sta == Status.NO_ERROR && init.Status)
        {
            FirmwareUpdateData_SAG_Chunk chunk = new();
            
            for (ushort i = 0; i < partCount; i++)
            {
                chunk.PartIndex = i;
                chunk.PartData = new byte[Math.Min(data.Length - (i * CHUNK_SIZE), CHUNK_SIZE)];
                Array.Copy(data, (int)(i * CHUNK_SIZE), chunk.PartData, 0, chunk.PartData.Length);

                sta = await functions.Write(chunk);
                if (sta != Status.NO_ERROR || !chunk.Status)
                    break;

                // Reports i before it is advanced, so the last report here is partCount - 1 of
                // partCount.
                this.UpdateProgress(i, partCount);
                await Task.Delay(10);
            }

            if (sta == Status.NO_ERROR && chunk.Status)
            {
                //speichert auf SAG - erst hier kommen FGehler vor: kann nicht Nand beschrieben...
                FirmwareUpdateData_SAG_End end = new();
                // Only the transfer status of End is returned; its Status flag is not checked.
                sta = await functions.Write(end);
                return sta;
            }
        }

        if (sta == Status.NO_ERROR)
            sta = Status.SwException;

        return sta;
    }
}
