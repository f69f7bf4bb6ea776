/// <summary>
/// Converts MAC addresses in both directions between the library model type and .NET's
/// PhysicalAddress by passing the address bytes to the target constructor; a null input yields the
/// target type's None value instead of failing.
/// </summary>
public static class MACExtensions
{
    // x.WinMAC() is shorthand for MACExtensions.WinMAC(x)
    public static System.Net.NetworkInformation.PhysicalAddress WinMAC(this galsaVex.Model.PhysicalAddress mac) { if ((object)mac == null) return System.Net.NetworkInformation.PhysicalAddress.None; else return new System.Net.NetworkInformation.PhysicalAddress(mac.GetAddressBytes()); }

    // x.RMSMAC() is shorthand for MACExtensions.RMSMAC(x)
    public static galsaVex.Model.PhysicalAddress RMSMAC(this System.Net.NetworkInformation.PhysicalAddress mac) { if (mac == null) return galsaVex.Model.PhysicalAddress.None; else return new galsaVex.Model.PhysicalAddress(mac.GetAddressBytes()); }
}
