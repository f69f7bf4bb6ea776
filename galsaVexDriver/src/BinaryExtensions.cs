/*
 * Converts 16-bit values to and from Modbus order by swapping BitConverter's two bytes (high byte
 * first on little-endian hosts), and checks arrays for all-0xFF content.
 */
using System;

public static class BinaryExtensions
{
  public static byte[] GetModbusBytes(this ushort value)
  {
    var bytes = BitConverter.GetBytes(value);
    return new byte[] { bytes[1], bytes[0] };
  }

  public static ushort GetModbusUInt16(this byte[] value, int offset)
  {
    return BitConverter.ToUInt16(new byte[] { value[offset + 1], value[offset] }, 0);
  }

  public static bool IsAllFF(this byte[] value)
  {
    // An empty array returns true.
    for (int i = 0; i < value.Length; i++)
    {
      if (value[i] != 0xFF)
        return false;
    }

    return true;
  }
}
