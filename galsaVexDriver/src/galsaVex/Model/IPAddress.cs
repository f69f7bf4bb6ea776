/*
 * Holds an IPv4 address as a private byte copy and renders it as dotted decimal, which
 * XmlSerializer reads and writes through Text; equality compares the bytes, and the hash comes
 * from the same text.
 */
using System.Xml.Serialization;

namespace galsaVex.Model;

/// <summary>
/// An IPv4 address as the devices send it: four bytes, first octet first.
/// </summary>
public class IPAddress
{
    public static readonly IPAddress Any = new IPAddress(new byte[] { 0, 0, 0, 0 });

    private byte[] _Address;

    /// <summary>
    /// For XmlSerializer, which then sets Text.
    /// </summary>
    private IPAddress() : this(new byte[4]) { }

    public IPAddress(byte[] address)
    {
        // Cloning keeps later changes to the caller's array out of this instance.
        _Address = (byte[])address.Clone();
    }

    public byte[] GetAddressBytes()
    {
        return (byte[])_Address.Clone();
    }

    public override string ToString()
    {
        return string.Join(".", _Address);
    }

    [XmlText]
    public string Text
    {
        get => ToString();
        set => _Address = value.Split('.').Select(byte.Parse).ToArray();
    }

    public override bool Equals(object obj)
    {
        return obj is IPAddress other && _Address.SequenceEqual(other._Address);
    }

    public override int GetHashCode()
    {
        return ToString().GetHashCode();
    }

    public static bool operator ==(IPAddress a, IPAddress b)
    {
        // object.Equals counts two nulls as equal and otherwise calls the override.
        return Equals(a, b);
    }

    public static bool operator !=(IPAddress a, IPAddress b)
    {
        return !Equals(a, b);
    }
}
