// Starts the instrument stand-in: DeviceStandIn <profile> <tcp port>, e.g. "hcd 5020".
using DeviceStandIn;

if (args.Length < 2)
{
    Console.WriteLine("usage: DeviceStandIn <profile: hcd | lanlogger> <tcp port>");
    return 1;
}
var instrument = new Instrument(Path.Combine(AppContext.BaseDirectory, "profiles", args[0] + ".txt"));
using var server = new TcpServer(instrument, int.Parse(args[1]));
Console.WriteLine($"{args[0]} stand-in listening on 127.0.0.1:{server.Port}");
Thread.Sleep(Timeout.Infinite);
return 0;
