/*
 * Runs firmware updates for several device profiles and checks what ends up in the instrument's
 * firmware image. Each device/instrument pair comes from StandIn.Identified. Test images come from
 * Image, whose bytes stay within 0..250 and so never equal the erased value 0xFF. They are passed
 * either raw or as Intel HEX text built by Hex and Record. Each test sets FirmwareData, calls
 * Write, and compares the status, the stored image and, for some families, the received commands
 * or ProgressEvent counts. Refusals show up as ParameterError: a wrong CRC, an oversized image, or
 * an LDP probe update sent to another profile.
 */
using System.Text;
using galsaVex.Driver.FirmwareUpdate;
using galsaVex.PortDriver;
using Xunit;

public class FirmwareTests
{
    /// <summary>
    /// Byte i is (i*31 + seed) mod 251, so seed 9 gives 9, 40, 71, and the pattern repeats every
    /// 251 bytes.
    /// </summary>
    static byte[] Image(int length, int seed) => Enumerable.Range(0, length).Select(i => (byte)((i * 31 + seed) % 251)).ToArray();

    static string Record(uint address, byte type, byte[] data)
    {
        // Only the low 16 address bits fit into a record, so Hex supplies the upper bits through
        // type-4 records.
        byte[] bytes = new[] { (byte)data.Length, (byte)(address >> 8), (byte)address, type }.Concat(data).ToArray();
        // The checksum is the low byte of the negated byte sum: Record(0, 4, {0, 0}) sums
        // 02+00+00+04 = 6, so the record ends in FA.
        return ":" + Convert.ToHexString(bytes) + ((byte)-bytes.Sum(b => b)).ToString("X2");
    }

    /// <summary>
    /// Intel HEX of data from start on, 16 bytes a record.
    /// </summary>
    static byte[] Hex(uint start, byte[] data)
    {
        var text = new StringBuilder();
        for (int i = 0; i < data.Length; i += 16)
        {
            uint a = start + (uint)i;
            // The upper 16 address bits go out before the first record and again whenever a record
            // starts on a 64 KiB boundary; from 0x08000000 that first type-4 record holds 08 00.
            if (i == 0 || (a & 0xFFFF) == 0)
                text.AppendLine(Record(0, 4, new[] { (byte)(a >> 24), (byte)(a >> 16) }));
            text.AppendLine(Record(a, 0, data.Skip(i).Take(16).ToArray()));
        }
        text.AppendLine(":00000001FF");
        return Encoding.UTF8.GetBytes(text.ToString());
    }

    [Fact]
    public void LanDeviceTakesAShortImageAsErasedFlashAndRefusesAWrongCrc()
    {
        var lan = StandIn.Identified("lanlogger", out var lanLogger);
        // 3000 data bytes padded with 0xFF to 4096. Only the 3000 bytes are sent, yet the appended
        // CRC covers all 4096, and the write is expected to succeed and leave the padded 4096
        // bytes in flash.
        byte[] flash = Image(3000, 9).Concat(Enumerable.Repeat((byte)0xFF, 1096)).ToArray();
        var shortImage = new FirmwareUpdateData_LanDevices { FirmwareData = flash.Take(3000).Concat(BitConverter.GetBytes(CRC16.CalcCRC16(flash))).ToArray() };
        Assert.Equal(PellaRa.Status.NO_ERROR, lan.Write(shortImage));
        Assert.Equal(flash, lanLogger.Firmware.Image);

        var device = StandIn.Identified("lanlogger", out var instrument);
        byte[] image = Image(4096, 1);
        // The ones' complement of the correct CRC makes the check fail, and the instrument's image
        // must stay null.
        var update = new FirmwareUpdateData_LanDevices { FirmwareData = image.Concat(BitConverter.GetBytes((ushort)~CRC16.CalcCRC16(image))).ToArray() };
        Assert.Equal(PellaRa.Status.ParameterError, device.Write(update));
        Assert.Null(instrument.Firmware.Image);
    }

    [Theory]
    [InlineData("hcd", typeof(FirmwareUpdateData_Probe))]
    public void ProbeUpdate(string profile, Type family)
    {
        var device = StandIn.Identified(profile, out var instrument);
        Assert.IsType(family, device.CreateSpecific<FirmwareUpdateData>());
        byte[] image = Image(31 * 1024, 2);
        var update = (FirmwareUpdateData)Activator.CreateInstance(family);
        update.FirmwareData = Hex(0, image);
        var progress = new List<int>();
        device.ProgressEvent += (s, e) => progress.Add(e.Count);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(update));
        // the boot pages go to the staging pages 4..7 first, the rest to their own pages
        var boot = instrument.Received.First(r => r.Command == 0x12 && r.Data[0] == 5);
        // Data[1..4] hold the 32-bit value 4096 and the page's 1024 bytes start at Data[7];
        // Data[5] and Data[6] are not checked.
        Assert.Equal(4096, BitConverter.ToInt32(boot.Data, 1));
        Assert.Equal(image.Take(1024), boot.Data.Skip(7));
        // up to the checksum that the driver puts at 31742
        Assert.Equal(image.Skip(4096).Take(31742 - 4096), instrument.Firmware.Image.Skip(4096).Take(31742 - 4096));
        Assert.Equal(32, progress.Last());

        // With the only inline case "hcd", the other device is "hcdic", which must refuse the LDP
        // probe class carrying the same HEX.
        var other = StandIn.Identified(profile == "hcd" ? "hcdic" : "hcd", out _);
        Assert.Equal(PellaRa.Status.ParameterError, other.Write(new FirmwareUpdateData_Probe_LDP { FirmwareData = update.FirmwareData }));
    }

    [Theory]
    [InlineData("clip", typeof(FirmwareUpdateData_Clip))]
    [InlineData("hc2a", typeof(FirmwareUpdateData_HC2A))]
    public void BootLoaderUpdate(string profile, Type family)
    {
        var device = StandIn.Identified(profile, out var instrument);
        byte[] image = Image(1025, 3);
        // the HC2A's own class is the one its firmware id selects
        var update = (FirmwareUpdateData_Clip)(profile == "hc2a" ? device.CreateSpecific<FirmwareUpdateData>() : Activator.CreateInstance(family));
        Assert.IsType(family, update);
        update.FirmwareData = Hex(0x08000000, image);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(update));
        Assert.Equal(image, instrument.Firmware.Image.Take(image.Length));
        // Bytes 1025..1279 are not checked; from 1280 on, the image must read as erased.
        Assert.True(instrument.Firmware.Image.Skip(1280).All(b => b == 0xFF));
    }

    [Fact]
    public void WifiLoggerUpdate()
    {
        var device = StandIn.Identified("wifilogger", out var instrument);
        byte[] image = Image(1300, 4);
        var update = Assert.IsType<FirmwareUpdateData_WifiLogger>(device.CreateSpecific<FirmwareUpdateData>());
        update.FirmwareData = image;
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(update));
        Assert.Equal(image, instrument.Firmware.Image);
        // An image one byte over 512*256 = 131072 bytes is refused.
        Assert.Equal(PellaRa.Status.ParameterError, device.Write(new FirmwareUpdateData_WifiLogger { FirmwareData = Image(512 * 256 + 1, 5) }));
    }

    [Fact]
    public void GatewayUpdate()
    {
        var device = StandIn.Identified("sag", out var instrument);
        // The trailing 9000 zero bytes must be kept, not trimmed.
        byte[] image = Image(10000, 6).Concat(new byte[9000]).ToArray();
        var update = Assert.IsType<FirmwareUpdateData_SAG>(device.CreateSpecific<FirmwareUpdateData>());
        update.FirmwareData = image;
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(update));
        Assert.Equal(image, instrument.Firmware.Image);
    }

    [Fact]
    public void ServiceClipUpdate()
    {
        var device = StandIn.Identified("serviceclip", out var instrument);
        byte[] image = Image(100 * 256 + 1, 7);
        var update = new SendFirmwareData_ServiceClip();
        update.FirmwareData = Hex(0x08000000, image);
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Write(update));
        Assert.Equal(galsaVex.Enums.FirmwareUpdateState.Done, update.UpdateState);
        // 25601 bytes plus 255 bytes of 0xFF make 25856 = 101*256, a whole number of 256-byte
        // blocks.
        Assert.Equal(image.Concat(Enumerable.Repeat((byte)0xFF, 255)), instrument.Firmware.Image);
    }
}
