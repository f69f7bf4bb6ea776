/*
 * Decodes a whole byte array with the given encoding.
 */
using System.Text;

public static class EncodingExtensions
{
  public static string GetString(this Encoding enc, byte[] data)
  {
    return enc.GetString(data, 0, data.Length);
  }
}
