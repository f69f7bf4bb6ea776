using galsaVex.Driver.AcquireAdjust_Generic;
using galsaVex.Driver.AcquireFactory;
using galsaVex.Driver.AcquireUser;
using galsaVex.Driver.AdjustADC;
using galsaVex.Driver.AdjustFactory;
using galsaVex.Driver.AdjustInfo;
using galsaVex.Driver.AdjustUser;
using galsaVex.Driver.DeleteAcquiredFactory;
using galsaVex.Driver.DeleteAcquiredUser;
using galsaVex.Driver.ResetAdjustFactory;
using galsaVex.Driver.ResetAdjustUser;
using galsaVex.Enums;
using galsaVex.PortDriver;
using Xunit;
using AcquireAdjustDataUserHumiDirect_Probe = galsaVex.Driver.AcquireAdjustUser.AcquireAdjustDataUserHumiDirect_Probe;

public class AdjustTests
{
    /// <summary>
    /// Fixed UTC base time; the tests offset it by minutes, hours or days so each stored date can
    /// be told apart when read back.
    /// </summary>
    static readonly DateTime T0 = new DateTime(2026, 5, 1, 8, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Reads the humidity adjustment info and fails the test unless the read gave NO_ERROR, so
    /// callers can use its fields directly.
    /// </summary>
    static AdjustInfoDataHumi_Probe Info(galsaVex.Driver.wBaseDevice device)
    {
        var info = new AdjustInfoDataHumi_Probe();
        Assert.Equal(PellaRa.Status.NO_ERROR, device.Read(info));
        return info;
    }

    [Fact]
    public void UserAdjustment()
    {
        var probe = StandIn.Identified("hcd", out _);
        // The first acquisition gives only a reference; the second adds a measured value, five
        // minutes later.
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new AcquireDataUserHumiDirect_Probe { RefValue = 35f, AcquireDate = T0 }));
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new AcquireDataUserHumiWithValue_Probe { RefValue = 80f, MeasureValue = 79.2f, AcquireDate = T0.AddMinutes(5) }));
        var info = Info(probe);
        Assert.Equal(2, info.AcquiredCount);
        Assert.Equal((T0.AddMinutes(5), 80f, 79.2f), (info.Acquired[1].Time, info.Acquired[1].Reference, info.Acquired[1].Measured));
        // A direct acquisition carries no measured value, so it reads back as NaN.
        Assert.True(float.IsNaN(info.Acquired[0].Measured));

        // Adjusting with DeleteAcquired set turns both points into user adjust points: the count
        // becomes 2, the acquired list empties, and the refs hold 35 and 80 with the unused third
        // slot at 0.
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new AdjustDataUserHumi_Probe { DeleteAcquired = true, AdjustDate = T0.AddHours(1) }));
        info = Info(probe);
        Assert.Equal((2, 0, T0.AddHours(1)), ((int)info.UserAdjustCount, (int)info.AcquiredCount, info.UserAdjustDate));
        Assert.Equal(new[] { 35f, 80f, 0f }, info.UserAdjustRefs);
        Assert.Equal(0, info.FactoryAdjustCount);

        // For this transmitter profile CreateSpecific returns an info type with temperature; the
        // combined acquire-and-adjust stores one reference and leaves nothing acquired.
        var transmitter = StandIn.Identified("hf3a", out _);
        Assert.Equal(PellaRa.Status.NO_ERROR, transmitter.Write(new AcquireAdjustDataUserHumiDirect_Probe { RefValue = 50f }));
        var withTemp = transmitter.CreateSpecific<AdjustInfoDataHumi_Probe>();
        Assert.IsType<AdjustInfoDataHumiWithTemp_Probe>(withTemp);
        Assert.Equal(PellaRa.Status.NO_ERROR, transmitter.Read(withTemp));
        Assert.Equal((1, 50f, 0), ((int)withTemp.UserAdjustCount, withTemp.UserAdjustRefs[0], (int)withTemp.AcquiredCount));

        var logger = StandIn.Identified("wifiloggerhcd", out _);
        // The logger takes generic requests that name the measure point through AdjustValueType;
        // after the adjust the acquired point is still counted, with its measured 20.4.
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Write(new AcquireDataUserGeneric { AdjustValueType = MeasurePointType.Temp, RefValue = 20f, MeasureValue = 20.4f }));
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Write(new AdjustDataUserGeneric { AdjustValueType = MeasurePointType.Temp, AdjustDate = T0 }));
        var generic = new AdjustInfoGeneric { AdjustValueType = MeasurePointType.Temp };
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Read(generic));
        Assert.Equal((1, 20f, 1), ((int)generic.UserAdjustCount, generic.UserAdjustRefs[0], (int)generic.AcquiredCount));
        Assert.Equal(20.4f, generic.Acquired[0].Measured);
    }

    [Fact]
    public void FactoryAndAdcAdjustment()
    {
        var probe = StandIn.Identified("hcd", out _);
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new AcquireDataFactoryHumiDirect_Probe { RefValue = 10f, AcquireDate = T0 }));
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new AcquireDataFactoryHumiDirect_Probe { RefValue = 90f, AcquireDate = T0 }));
        // With DeleteAcquired false the factory count becomes 2 while both points stay acquired,
        // and the user count stays 0.
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new AdjustDataFactoryHumi_Probe { DeleteAcquired = false, AdjustDate = T0.AddDays(1) }));
        var info = Info(probe);
        Assert.Equal((2, 0, 2, T0.AddDays(1)), ((int)info.FactoryAdjustCount, (int)info.UserAdjustCount, (int)info.AcquiredCount, info.FactoryAdjustDate));
        Assert.Equal(new[] { 10f, 90f, 0f }, info.FactoryAdjustRefs);

        var logger = StandIn.Identified("wifilogger", out _);
        // Each ADC input keeps its own stored value; an input never adjusted reads NaN, and
        // deleting the 68k input turns it back to NaN.
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Write(new AdjustAdcData_WlanLogger { Input = AdjustADCWlanMode.NTC_68k, RefValue = 68000f }));
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Write(new AdjustAdcData_WlanLogger { Input = AdjustADCWlanMode.High, RefValue = 2.5f }));
        var adc = new ReadAdjustAdc_WlanLogger();
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Read(adc));
        Assert.Equal((68000f, 2.5f), (adc.Value68k, adc.AdcHighVoltage));
        Assert.True(float.IsNaN(adc.Value1M5));
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Write(new DeleteAdjustAdc_WlanLogger { Input = AdjustADCWlanMode.NTC_68k }));
        Assert.Equal(PellaRa.Status.NO_ERROR, logger.Read(adc));
        Assert.True(float.IsNaN(adc.Value68k));
    }

    [Fact]
    public void ResetAdjustment()
    {
        var probe = StandIn.Identified("hcd", out _);
        // These statuses go unchecked; the counts below show the writes took effect. The user
        // adjust keeps the point, so the factory adjust can use it too, giving one of each.
        probe.Write(new AcquireDataUserHumiDirect_Probe { RefValue = 50f });
        probe.Write(new AdjustDataUserHumi_Probe { DeleteAcquired = false });
        probe.Write(new AdjustDataFactoryHumi_Probe { DeleteAcquired = true });
        Assert.Equal((1, 1), ((int)Info(probe).UserAdjustCount, (int)Info(probe).FactoryAdjustCount));
        // Resetting the user adjustment clears its count, keeps the factory count and stores the
        // reset date as the user adjust date.
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new ResetAdjustDataUserHumi_Probe { ResetDate = T0 }));
        var info = Info(probe);
        Assert.Equal((0, 1, T0), ((int)info.UserAdjustCount, (int)info.FactoryAdjustCount, info.UserAdjustDate));
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new ResetAdjustDataFactoryHumi_Probe { ResetDate = T0 }));
        Assert.Equal(0, Info(probe).FactoryAdjustCount);
    }

    [Fact]
    public void DeleteAcquiredPoints()
    {
        var probe = StandIn.Identified("hcd", out _);
        // References 0, 10 and 20; deleting index 1 removes the 10, leaving 0 and 20.
        for (int i = 0; i < 3; i++)
            Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new AcquireDataUserHumiDirect_Probe { RefValue = 10f * i }));
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new DeleteAcquiredDataUserHumi_Probe { DeleteIndex = 1 }));
        Assert.Equal(new[] { 0f, 20f }, Info(probe).Acquired.Select(a => a.Reference));
        // The factory delete acts on the same acquired list here: index 0 drops the 0, leaving 20.
        Assert.Equal(PellaRa.Status.NO_ERROR, probe.Write(new DeleteAcquiredDataFactoryHumi_Probe { DeleteIndex = 0 }));
        Assert.Equal(new[] { 20f }, Info(probe).Acquired.Select(a => a.Reference));
    }
}
