/*
 * Binary serialization helpers for Stream: fixed-size readers and writers for primitives,
 * epoch-second timestamps, IPv4 and MAC addresses, fixed-width UTF-8 strings and short arrays,
 * plus an XOR checksum over a whole stream. Multi-byte numbers use BitConverter's platform byte
 * order, and most Write overloads have a Read counterpart with the same layout. The readers ignore
 * the count returned by Stream.Read, so a short read leaves the remaining bytes zero rather than
 * raising an error. AmbBase builds its request frames in a MemoryStream and closes them with
 * AppendXorChecksum.
 */
using System;
using System.IO;
using System.Text;
using galsaVex.Model;

public static class StreamExtensions
{
  /// <summary>
  /// Same epoch as DateTimeExtensions, so ReadDateTime matches the seconds written by
  /// Write(DateTime).
  /// </summary>
  static readonly DateTime STARTDATE = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

  public static void AppendXorChecksum(this Stream stream)
  {
    // XORs every byte from position 0 to the end, then writes the result at the original position,
    // so callers append it at the end; e.g. 02 05 00 gives 07.
    var origpos = stream.Position;
    stream.Position = 0;
    byte xor = 0x00;

    while (stream.Position < stream.Length)
    {
      xor ^= ReadBYTE(stream);
    }

    stream.Position = origpos;
    stream.WriteByte(xor);
  }

  /// <summary>
  /// Same XOR as AppendXorChecksum, applied to an array; an empty array gives 0.
  /// </summary>
  public static byte XorChecksum(this byte[] data)
  {
    byte xor = 0x00;
    for (int i = 0; i < data.Length; i++)
    {
      xor ^= data[i];
    }
    return xor;
  }

  public static byte ReadBYTE(this Stream stream)
  {
    var value = stream.ReadByte();
    // End of stream (-1) becomes 0, so callers cannot tell it apart from a real zero byte.
    return value < 0 ? (byte)0 : (byte)value;
  }

  public static bool ReadBool(this Stream stream)
  {
    var val = ReadBYTE(stream);
    // Any nonzero byte reads as true.
    return val == 0 ? false : true;
  }

  public static int ReadInt(this Stream stream)
  {
    var rawbytes = new byte[4];
    stream.Read(rawbytes, 0, 4);
    return BitConverter.ToInt32(rawbytes, 0);
  }

  public static uint ReadUInt(this Stream stream)
  {
    var rawbytes = new byte[4];
    stream.Read(rawbytes, 0, 4);
    return BitConverter.ToUInt32(rawbytes, 0);
  }

  public static short ReadShort(this Stream stream)
  {
    var rawbytes = new byte[2];
    stream.Read(rawbytes, 0, 2);
    return BitConverter.ToInt16(rawbytes, 0);
  }

  public static ushort ReadUShort(this Stream stream)
  {
    var rawbytes = new byte[2];
    stream.Read(rawbytes, 0, 2);
    return BitConverter.ToUInt16(rawbytes, 0);
  }

  public static float ReadFloat(this Stream stream)
  {
    var rawbytes = new byte[4];
    stream.Read(rawbytes, 0, 4);
    return BitConverter.ToSingle(rawbytes, 0);
  }

  public static double ReadDouble(this Stream stream)
  {
    var rawbytes = new byte[8];
    stream.Read(rawbytes, 0, 8);
    return BitConverter.ToDouble(rawbytes, 0);
  }

  public static long ReadLong(this Stream stream)
  {
    var rawbytes = new byte[8];
    stream.Read(rawbytes, 0, 8);
    return BitConverter.ToInt64(rawbytes, 0);
  }

  public static DateTime ReadDateTime(this Stream stream)
  {
    // Four bytes of whole seconds since the epoch; 0xFFFFFFFF, the clamp maximum of
    // Write(DateTime), reads back as the largest encodable time.
    uint ticks = stream.ReadUInt();
    return STARTDATE.AddSeconds(ticks);
  }

  public static DateTime ReadDateTimeWithMilis(this Stream stream)
  {
    uint ticks = stream.ReadUInt();
    // Seconds then milliseconds, the six-byte layout of GetBytesWithMilis.
    ushort milisec = stream.ReadUShort();
    return STARTDATE.AddSeconds(ticks).AddMilliseconds(milisec);
  }

  public static IPAddress ReadIP(this Stream stream)
  {
    var buffer = new byte[4];
    stream.Read(buffer, 0, 4);
    // Four bytes yield an IPv4 address.
    return new IPAddress(buffer);
  }

  public static PhysicalAddress ReadMAC(this Stream stream)
  {
    var buffer = new byte[6];
    stream.Read(buffer, 0, 6);
    return new PhysicalAddress(buffer);
  }

  public static string ReadString(this Stream stream, int length)
  {
    var buffer = new byte[length];
    stream.Read(buffer, 0, buffer.Length);

    int len = length;
    var searchStringTerminator = new byte[] { 0x00, 0xFF };

    // The full length is always consumed, then the text is cut at the earliest 0x00 or 0xFF; e.g.
    // 41 42 00 FF 43 gives "AB". If neither byte occurs, all length bytes are decoded as UTF-8.
    foreach (var endbyte in searchStringTerminator)
    {
      var pos = Array.IndexOf(buffer, endbyte);
      if ((pos != -1) && (pos < len))
        len = pos;
    }

    return Encoding.UTF8.GetString(buffer, 0, len);
  }

  public static byte[] ReadByteArray(this Stream stream, long length)
  {
    var buffer = new byte[length];
    stream.Read(buffer, 0, buffer.Length);
    return buffer;
  }

  public static short[] ReadShortArray(this Stream stream, int byteArraylength)
  {
    var rawbytes = new byte[byteArraylength];
    stream.Read(rawbytes, 0, rawbytes.Length);
    // Two bytes per element, so an odd byte count drops the last byte; e.g. 5 bytes give 2 shorts.
    var buffer = new short[byteArraylength / 2];
    for (int i = 0; i < buffer.Length; i++)
    {
      buffer[i] = BitConverter.ToInt16(rawbytes, i * 2);
    }
    return buffer;
  }

  public static void Write(this Stream stream, byte value)
  {
    stream.WriteByte(value);
  }

  public static void Write(this Stream stream, sbyte value)
  {
    stream.WriteByte((byte)value);
  }

  public static void Write(this Stream stream, bool value)
  {
    stream.WriteByte(value ? (byte)1 : (byte)0);
  }

  public static void Write(this Stream stream, int value)
  {
    var rawbytes = BitConverter.GetBytes(value);
    stream.Write(rawbytes, 0, rawbytes.Length);
  }

  public static void Write(this Stream stream, uint value)
  {
    var rawbytes = BitConverter.GetBytes(value);
    stream.Write(rawbytes, 0, rawbytes.Length);
  }

  public static void Write(this Stream stream, short value)
  {
    var rawbytes = BitConverter.GetBytes(value);
    stream.Write(rawbytes, 0, rawbytes.Length);
  }

  public static void Write(this Stream stream, ushort value)
  {
    var rawbytes = BitConverter.GetBytes(value);
    stream.Write(rawbytes, 0, rawbytes.Length);
  }

  public static void Write(this Stream stream, float value)
  {
    var rawbytes = BitConverter.GetBytes(value);

    // Float with NaN values is stored as 0xffffffff (which is a NaN as well as an Uint.MaxValue (used for DateTimes))
    if (Single.IsNaN(value)) rawbytes = new byte[] { 0xff, 0xff, 0xff, 0xff };

    stream.Write(rawbytes, 0, rawbytes.Length);
  }

  public static void Write(this Stream stream, double value)
  {
    var rawbytes = BitConverter.GetBytes(value);
    stream.Write(rawbytes, 0, rawbytes.Length);
  }

  public static void Write(this Stream stream, long value)
  {
    var rawbytes = BitConverter.GetBytes(value);
    stream.Write(rawbytes, 0, rawbytes.Length);
  }

  public static void Write(this Stream stream, DateTime value)
  {
    // Four bytes of epoch seconds, clamped and rounded by GetUInt.
    stream.Write(value.GetBytes(), 0, 4);
  }

  public static void WriteDateTimeWithMilis(this Stream stream, DateTime value)
  {
    stream.Write(value.GetBytesWithMilis(), 0, 6);
  }

  public static void Write(this Stream stream, IPAddress value)
  {
    var rawbytes = value.GetAddressBytes();
    stream.Write(rawbytes, 0, rawbytes.Length);
  }

  public static void Write(this Stream stream, PhysicalAddress value)
  {
    var rawbytes = value.GetAddressBytes();
    stream.Write(rawbytes, 0, rawbytes.Length);
  }

  public static void Write(this Stream stream, string value, int length)
  {
    // Fixed-width field: text is truncated or zero-padded to exactly length bytes, and null writes
    // all zeros; ReadString drops the padding again.
    var textbytes = new byte[length];
    var inpbytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
    Array.Copy(inpbytes, 0, textbytes, 0, Math.Min(length, inpbytes.Length));
    stream.Write(textbytes, 0, textbytes.Length);
  }

  /// <summary>
  /// A length byte counting the UTF-8 bytes, then those bytes; text past 255 bytes is cut.
  /// </summary>
  public static void WriteWithLengthByte(this Stream stream, string value)
  {
    var length = Math.Min(Encoding.UTF8.GetByteCount(value ?? string.Empty), 255);
    stream.WriteByte((byte)length);
    // Write(string, int) then emits exactly length bytes, so the record is 1 + length bytes; e.g.
    // "héllo" counts 6 UTF-8 bytes.
    stream.Write(value, length);
  }

  public static void Write(this Stream stream, short[] value, int byteArrayLength)
  {
    // The buffer is byteArrayLength bytes, zero past the last element, with each element at offset
    // i*2. More than byteArrayLength / 2 elements make Array.Copy throw.
    var rawbytes = new byte[byteArrayLength];
    for (int i = 0; i < value.Length; i++)
    {
      Array.Copy(BitConverter.GetBytes(value[i]), 0, rawbytes, (i * 2), 2);
    }
    stream.Write(rawbytes, 0, rawbytes.Length);
  }

  public static void Write(this Stream stream, byte[] value)
  {
    stream.Write(value, 0, value.Length);
  }

}
