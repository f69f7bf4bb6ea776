// Reads a device over TCP: identity, then its status, measurement and properties.
// Usage: Example [host:port], default 127.0.0.1:5020.
using galsaVex.Driver;
using galsaVex.Driver.Measurement;
using galsaVex.Driver.Properties;
using galsaVex.Driver.Status;
using galsaVex.PortDriver;
using wDeviceWin.PortDrivers;

wDeviceWin.OSInit.InitWindows();
var device = new wBaseDevice(typeof(TCP), args.Length > 0 ? args[0] : "127.0.0.1:5020");

var status = device.ReadIdentify();
Console.WriteLine($"Identify: {status} {device.Identify}");
// Only a failed identify ends the program, with exit code 1; the later reads print their status
// but never stop it.
if (status != PellaRa.Status.NO_ERROR) return 1;

StatusData state = null;
// ReadSpecific fills state through the ref argument; the ?. operators keep this line printing even
// if state stays null.
Console.WriteLine($"Status: {device.ReadSpecific(ref state)} firmware {state?.FirmwareId} version 0x{state?.FirmwareVersion:X4}");

var meas = device.CreateSpecific<MeasurementData>();
Console.WriteLine($"Measurement: {device.Read(meas)} serial {meas.Serial}");
// When Values is null, the empty array lets the loop print no value lines instead of failing.
foreach (var value in meas.Values ?? new MeasurementValue[0])
    Console.WriteLine($"  {value.ValueType}: {value.Value}");

var props = device.CreateSpecific<PropertiesData>();
Console.WriteLine($"Properties: {device.Read(props)} {props?.GetType().Name}");
// Reflection lists every public property of whatever type props holds, so all its properties print
// without naming them here.
foreach (var p in props?.GetType().GetProperties() ?? new System.Reflection.PropertyInfo[0])
    Console.WriteLine($"  {p.Name} = {p.GetValue(props)}");
return 0;
