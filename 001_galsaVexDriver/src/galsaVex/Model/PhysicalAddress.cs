namespace galsaVex.Model;

/// <summary>
/// A MAC address as the devices send it: six bytes, first octet first.
/// </summary>
public class PhysicalAddress
{
    public static readonly PhysicalAddress None = new PhysicalAddress(new byte[0]);

    private readonly byte[] _Address;

    public PhysicalAddress(byte[] address)
    {
        _Address = (byte[])address.Clone();
    }

    public byte[] GetAddressBytes()
    {
        return (byte[])_Address.Clone();
    }

    /// <summary>
    /// Upper-case hex digits without separators, e.g. 0050C2A1B2C3.
    /// </summary>
    public override string ToString()
    {
        return Convert.ToHexString(_Address);
    }

    public override bool Equals(object obj)
    {
        return obj is PhysicalAddress other && _Address.SequenceEqual(other._Address);
    }

    public override int GetHashCode()
    {
        return ToString().GetHashCode();
    }

    public static bool operator ==(PhysicalAddress a, PhysicalAddress b)
    {
        return Equals(a, b);
    }

    public static bool operator !=(PhysicalAddress a, PhysicalAddress b)
    {
        return !Equals(a, b);
    }
}
