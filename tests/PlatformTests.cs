/*
 * Tests the humidity conversions in Calculation and the platform services reached through OSImpl:
 * XML serialization, deep cloning and file access. Each conversion is checked against its inverse
 * within a small tolerance, so a change to either side of a pair shows up. PlatformTests sets up
 * the Windows platform once in its static constructor before any test touches OSImpl. XmlRoundTrip
 * also reads settings and factory data from a LAN-logger profile through StandIn and sends them
 * through serialization.
 */
using galsaVex.Driver.Factory;
using galsaVex.Driver.Properties;
using galsaVex.Driver.SAG;
using galsaVex.Model;
using galsaVex.PlattformImplementations;
using galsaVex.PortDriver;
using Xunit;

public class CalculationTests
{
    [Fact]
    public void DewPointAndItsInverse()
    {
        // At 50 % humidity and 20 °C the dew point is about 9.3 °C; the range allows for small
        // formula differences.
        float dp = Calculation.DewPointFromHumiAndTemp(50f, 20f);
        Assert.InRange(dp, 9.1f, 9.5f);
        // The inverse must give back the starting 50 % to within 0.2.
        Assert.InRange(Calculation.HumidityFromDewPointAndTemp(dp, 20f), 49.8f, 50.2f);
        float fp = Calculation.FrostPointFromHumiAndTemp(60f, -10f);
        Assert.InRange(Calculation.HumidityFromFrostPointAndTemp(fp, -10f), 59.8f, 60.2f);
        float sh = Calculation.SpecificHumidityFromHumiAndTempAndPress(40f, 25f, 1013.25f);
        Assert.InRange(Calculation.HumidityFromSpecHumdiAndTempAndPressure(sh, 25f, 1013.25f), 39.8f, 40.2f);
        // NaN input comes out as NaN instead of throwing or being clamped.
        Assert.True(float.IsNaN(Calculation.DewPointFromHumiAndTemp(float.NaN, 20f)));
    }
}

public class PlatformTests
{
    static PlatformTests()
    {
        // Runs once, before any test here uses OSImpl.
        wDeviceWin.OSInit.InitWindows();
    }

    /// <summary>
    /// A new list on each call, so one test cannot change another's data.
    /// </summary>
    static List<_SAGData.SearchResult> Sample() => new List<_SAGData.SearchResult>
    {
        new _SAGData.SearchResult { Serial = 4711, Address = "12", Description = "Room 1",
            Points = { new _SAGData.SearchResult.MeasurePoint { PointType = galsaVex.Enums.MeasurePointType.Humi, PointIndex = 1 } } },
    };

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void XmlRoundTrip(bool compress)
    {
        var xml = OSImpl.XMLSerialization;
        byte[] data = xml.XMLSerialize(compress, Sample());
        // Compressed output decoded as UTF-8 must not contain the plain element text, and
        // uncompressed output must contain it.
        Assert.Equal(compress, !System.Text.Encoding.UTF8.GetString(data).Contains("<Serial>4711</Serial>"));
        // The same compress flag has to be passed back, or the bytes would be read in the wrong
        // form.
        var back = xml.XMLDeSerialize<List<_SAGData.SearchResult>>(compress, data);
        Assert.Equal(4711u, back[0].Serial);
        Assert.Equal(galsaVex.Enums.MeasurePointType.Humi, back[0].Points[0].PointType);

        var logger = StandIn.Identified("lanlogger", out _);
        var settings = Assert.IsType<PropertiesData_LanLogger>(logger.CreateSpecific<PropertiesData>());
        var factory = Assert.IsType<FactoryData_LanLogger>(logger.CreateSpecific<FactoryData>());
        // Both statuses are compared as one tuple, so a failure reports both.
        Assert.Equal((PellaRa.Status.NO_ERROR, PellaRa.Status.NO_ERROR), (logger.Read(settings), logger.Read(factory)));
        var settingsBack = xml.XMLDeSerialize<PropertiesData_LanLogger>(compress, xml.XMLSerialize(compress, settings));
        var factoryBack = xml.XMLDeSerialize<FactoryData_LanLogger>(compress, xml.XMLSerialize(compress, factory));
        // IP addresses and the MAC must survive serialization; they are compared through ToString.
        Assert.Equal(("192.0.2.20", "255.255.255.0", "0050C2123456"), (settingsBack.IPAddress.ToString(), settingsBack.Subnet.ToString(), factoryBack.MAC.ToString()));
    }

    [Fact]
    public void XmlCloneIsDeep()
    {
        var src = Sample();
        var clone = OSImpl.XMLSerialization.XMLCloneObject(src);
        // A different instance shows that the clone is deep rather than a shared reference.
        Assert.NotSame(src[0], clone[0]);
        Assert.Equal("Room 1", clone[0].Description);
        var settings = new PropertiesData_WifiLogger { IPAddress = new IPAddress(new byte[] { 192, 0, 2, 30 }) };
        Assert.Equal(settings.IPAddress, OSImpl.XMLSerialization.XMLCloneObject(settings).IPAddress);
        // Cloning through the base type PropertiesData still gives back the derived type with its
        // fields.
        Assert.Equal(settings.IPAddress, Assert.IsType<PropertiesData_WifiLogger>(OSImpl.XMLSerialization.XMLCloneObject<PropertiesData>(settings)).IPAddress);
        // A null source clones to null without throwing.
        Assert.Null(OSImpl.XMLSerialization.XMLCloneObject<List<_SAGData.SearchResult>>(null));
    }

    [Fact]
    public void FileAccess()
    {
        // A GUID in the name keeps parallel runs from using the same file.
        string path = Path.Combine(Path.GetTempPath(), "galsaVex_" + Guid.NewGuid() + ".bin");
        Assert.False(OSImpl.File.Exists(path));
        OSImpl.File.WriteAllBytes(path, System.Text.Encoding.UTF8.GetBytes(":00000001FF"));
        Assert.True(OSImpl.File.Exists(path));
        Assert.Equal(":00000001FF", OSImpl.File.ReadAllText(path));
        // The 11 ASCII characters take one byte each in UTF-8.
        Assert.Equal(11, OSImpl.File.ReadAllBytes(path).Length);
        File.Delete(path);
    }
}
