/*
 * Converts DateTime values to and from unsigned seconds since the Unix epoch (D1970), optionally
 * followed by a two-byte millisecond field, and rounds DateTime values to multiples of a TimeSpan.
 * The encoders clamp to the uint range before converting, and the byte forms use BitConverter's
 * platform byte order. StreamExtensions writes and reads the 4- and 6-byte forms built here.
 */
using System;

public static class DateTimeExtensions
{
  private static readonly DateTime D1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

  public static uint GetUInt(this DateTime dt)
  {
    // dt is used as given, without conversion to UTC; times before the epoch clamp to 0 and times
    // past the uint range clamp to uint.MaxValue.
    var seconds = (dt - D1970).TotalSeconds;

    if (seconds > uint.MaxValue)
      seconds = uint.MaxValue;
    else if (seconds < uint.MinValue)
      seconds = uint.MinValue;

    // Convert.ToUInt32 rounds to the nearest whole second (ties to even), while GetBytesWithMilis
    // floors instead.
    return Convert.ToUInt32(seconds);
  }

  public static byte[] GetBytes(this DateTime dt)
  {
    return BitConverter.GetBytes(dt.GetUInt());
  }

  public static byte[] GetBytesWithMilis(this DateTime dt)
  {
    var seconds = (dt - D1970).TotalSeconds;

    if (seconds > uint.MaxValue)
      seconds = uint.MaxValue;
    else if (seconds < uint.MinValue)
      seconds = uint.MinValue;

    // Flooring keeps whole seconds so the millisecond field carries the fraction; e.g. 10.7 s past
    // the epoch with Millisecond 700 gives 10 and 700.
    uint uiSeconds = Convert.ToUInt32(Math.Floor(seconds));
    ushort usMilis = (ushort)(dt.Millisecond);

    // Layout: bytes 0-3 hold seconds and bytes 4-5 hold milliseconds (0-999), the order
    // ReadDateTimeWithMilis expects.
    var result = new byte[6];
    var timeStampBytes = BitConverter.GetBytes(uiSeconds);
    var milisecondsBytes = BitConverter.GetBytes(usMilis);

    Array.Copy(timeStampBytes, result, 4);
    Array.Copy(milisecondsBytes, 0, result, 4, 2);

    return result;
  }

  public static DateTime FromUInt(this uint value)
  {
    return D1970.AddSeconds(value);
  }

  public static DateTime FromUIntBytes(byte[] value)
  {
    // Reads the first four bytes of value in platform byte order.
    return FromUInt(BitConverter.ToUInt32(value, 0));
  }

  /// <summary>
  /// Round to nearest fraction of second
  /// </summary>
  /// <param name="dt"></param>
  /// <param name="d">Round to Timespan</param>
  /// <returns>Rounded Date</returns>
  public static DateTime RoundToNearest(this DateTime dt, TimeSpan d)
  {
    // A zero span returns dt unchanged, which also avoids a modulo by zero. Exactly halfway rounds
    // down because the test is strict: with d = 10 ticks, remainder 5 goes down and remainder 6
    // goes up.
    if (d.Ticks == 0)
    {
      return dt;
    }
    else if ((dt.Ticks % d.Ticks) > (d.Ticks / 2))
    {
      return RoundUp(dt, d);
    }
    else
    {
      return RoundDown(dt, d);
    }
  }

  /// <summary>
  /// RoundUp to nearest fraction of second
  /// </summary>
  /// <param name="dt"></param>
  /// <param name="d">Round to Timespan</param>
  /// <returns>Rounded Date</returns>
  public static DateTime RoundUp(this DateTime dt, TimeSpan d)
  {
    if (d.Ticks == 0)
    {
      return dt;
    }
    else
    {
      // The final modulo keeps an aligned value in place: remainder 0 gives (10 - 0) % 10 = 0, and
      // remainder 3 with d = 10 gives 7.
      var delta = (d.Ticks - (dt.Ticks % d.Ticks)) % d.Ticks;
      return new DateTime(dt.Ticks + delta, dt.Kind);
    }
  }

  /// <summary>
  /// RoundDown to nearest fraction of second
  /// </summary>
  /// <param name="dt"></param>
  /// <param name="d">Round to Timespan</param>
  /// <returns>Rounded Date</returns>
  public static DateTime RoundDown(this DateTime dt, TimeSpan d)
  {
    if (d.Ticks == 0)
    {
      return dt;
    }
    else
    {
      var delta = dt.Ticks % d.Ticks;
      // Keeps dt.Kind; e.g. 1234 ticks with d = 100 ticks gives 1200.
      return new DateTime(dt.Ticks - delta, dt.Kind);
    }
  }
}
