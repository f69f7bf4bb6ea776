using System.Xml.Serialization;

namespace galsaVex.Model;

/// <summary>
/// A MAC address as the devices send it: six bytes, first octet first.
/// </summary>
public class PhysicalAddress
{
    public static readonly PhysicalAddress None = new PhysicalAddress(new byte[0]);

    private byte[] _Address;

    /// <summary>
    /// For XmlSerializer, which then sets Text.
    /// </summary>
    private PhysicalAddress() : this(new byte[0]) { }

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

    [XmlText]
    public string Text
    {
        get => ToString();
        set => _Address = Convert.FromHexString(value);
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
