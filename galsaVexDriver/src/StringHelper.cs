/*
 * Culture-tolerant number parsing that returns NaN or a default instead of throwing, plus text
 * formatting for counts with decimal prefixes and for BitArray contents.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

public static class StringHelper
{
  public static readonly NumberFormatInfo PointFormat = new System.Globalization.NumberFormatInfo()
  {
    NumberDecimalSeparator = ".",
  };
  public static readonly NumberFormatInfo CommaFormat = new System.Globalization.NumberFormatInfo()
  {
    NumberDecimalSeparator = ",",
  };

  /// <summary>
  /// Tries the current culture with default styles first, then a point and then a comma decimal
  /// separator; null, empty, blank or unparsable text yields NaN.
  /// </summary>
  public static float TryParseFloatNaN(string str)
  {
    if (string.IsNullOrEmpty(str)) return float.NaN;
    string tiv = str.Trim();
    float num = 0;
    if (float.TryParse(tiv, out num)) return num;
    if (float.TryParse(tiv, NumberStyles.Float, PointFormat, out num)) return num;
    if (float.TryParse(tiv, NumberStyles.Float, CommaFormat, out num)) return num;
    return float.NaN;
  }
  public static double TryParseDoubleNaN(string str)
  {
    if (string.IsNullOrEmpty(str)) return double.NaN;
    string tiv = str.Trim();
    double num = 0;
    if (double.TryParse(tiv, out num)) return num;
    if (double.TryParse(tiv, NumberStyles.Float, PointFormat, out num)) return num;
    if (double.TryParse(tiv, NumberStyles.Float, CommaFormat, out num)) return num;
    return double.NaN;
  }

  public static int TryParseIntDef(string str, int def)
  {
    if (string.IsNullOrEmpty(str)) return def;
    var tiv = str.Trim();
    int num = 0;
    if (int.TryParse(tiv, out num)) return num;
    return def;
  }

  private static readonly string[] SizeSuffixesBase10 = { "", "k", "M", "G", "T", "P", "E", "Z", "Y" };
  /// <summary>
  /// Divides by 1000 while the quotient rounds to at least 1 (decimal Math.Round, ties to even),
  /// then prints one decimal with the current culture: 1500 gives "1.5k", 999 gives "1.0k", and 500
  /// stays "500.0".
  /// </summary>
  public static string SizeSuffixB10(int value)
  {
    if (value < 0) { return "-" + SizeSuffixB10(-value); }
    int i = 0;
    decimal dValue = (decimal)value;
    while (Math.Round(dValue / 1000) >= 1)
    {
      dValue /= 1000;
      i++;
    }
    return string.Format("{0:0.0}{1}", dValue, SizeSuffixesBase10[i]);
  }

  /// <summary>
  /// Bit 0 ends up rightmost because each bit is inserted at the front; e.g. bits [true, false,
  /// false] give "001".
  /// </summary>
  public static string BitArrayToString(this BitArray bits)
  {
    var sb = new StringBuilder();
    for (int i = 0; i < bits.Count; ++i)
    {
      char c = bits[i] ? '1' : '0';
      sb.Insert(0, c);
    }
    return sb.ToString();
  }
}
