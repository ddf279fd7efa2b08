using System.Globalization;

/// <summary>
/// Chip and score amounts as text, in the global namespace so every caller sees them.
/// NoK writes the amount in full (50,000); Short abbreviates for chip stacks (1.5K, 50K, 1M);
/// ToScoringFormat is the counter form between the two: full up to six digits (999,999), then
/// millions and billions with two decimals (1.25M). Abbreviations cut digits, never round up.
/// </summary>
public static class ScoringFormatExtensions
{
  public static string ToScoringFormatNoK(this int value)
  {
    return value.ToString("N0", CultureInfo.InvariantCulture);
  }

  public static string ToScoringFormatShort(this int value)
  {
    long amount = value;
    if (amount < 0)
      return "-" + Abbreviate(-amount, 1000, 1);
    return Abbreviate(amount, 1000, 1);
  }

  public static string ToScoringFormat(this int value)
  {
    long amount = value;
    if (amount < 0)
      return "-" + Abbreviate(-amount, 1000000, 2);
    return Abbreviate(amount, 1000000, 2);
  }

  /// <summary>
  /// Amounts below threshold in full with separators, larger ones divided down to K, M or B with
  /// up to the given number of decimals, e.g. 1550 with threshold 1000 and 1 decimal gives 1.5K.
  /// </summary>
  private static string Abbreviate(long amount, long threshold, int decimals)
  {
    if (amount < threshold)
      return amount.ToString("N0", CultureInfo.InvariantCulture);

    string suffix = "K";
    long unit = 1000;
    if (amount >= 1000000000)
    {
      suffix = "B";
      unit = 1000000000;
    }
    else if (amount >= 1000000)
    {
      suffix = "M";
      unit = 1000000;
    }

    long scale = decimals == 1 ? 10 : 100;
    decimal shown = (decimal)(amount * scale / unit) / scale;
    return shown.ToString(decimals == 1 ? "#,0.#" : "#,0.##", CultureInfo.InvariantCulture) + suffix;
  }
}
