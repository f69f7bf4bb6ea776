public static class FloatExtensions
{
  /// <summary>
  /// Checks, if a float value is not a definite number (NaN or infinity)
  /// </summary>
  public static bool nDef(this float f)
  {
    if (float.IsNaN(f)) return true;
    if (float.IsInfinity(f)) return true;
    return false;
  }

  /// <summary>
  /// Converts NaN/Inifinity to NULL
  /// </summary>
  public static float? NullIfnDef(this float f)
  {
    // Keeps finite values and gives null for NaN or either infinity.
    return f.nDef() ? null : (float?)f;
  }

  /// <summary>
  /// Limits a float value, otherwise returns outsideReturnValue.
  /// </summary>
  public static float? Limit(this float? f, float minValue, float maxValue, float? outsideReturnValue = null)
  {
    // Missing, NaN, infinite and out-of-range values all give outsideReturnValue; bounds are
    // inclusive.
    if (!f.HasValue) return outsideReturnValue;
    if (f.Value.nDef()) return outsideReturnValue;
    if (f.Value < minValue || f.Value > maxValue) return outsideReturnValue;
    return f;
  }
}
