/// <summary>
/// Converts between the portable model IP type and System.Net.IPAddress; a null input maps to Any
/// instead of throwing.
/// </summary>
public static class IPExtensions
{
    // x.WinIP() is shorthand for IPExtensions.WinIP(x)
    public static System.Net.IPAddress WinIP(this galsaVex.Model.IPAddress ip) { if ((object)ip == null) return System.Net.IPAddress.Any; else return new System.Net.IPAddress(ip.GetAddressBytes());}

    // x.RMSIP() is shorthand for IPExtensions.RMSIP(x)
    public static galsaVex.Model.IPAddress RMSIP(this System.Net.IPAddress ip) { if (ip == null) return galsaVex.Model.IPAddress.Any; else return new galsaVex.Model.IPAddress(ip.GetAddressBytes()); }
}
