using System.Globalization;

/// <summary>
/// Formatting of the numbers that the UI shows.
/// </summary>
public static class NumberExtension
{
    /// <summary>
    /// The number with thousands separated by commas, e.g. 1234567 gives "1,234,567".
    /// </summary>
    public static string ToCommaSeparatedString(this int value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prices: decimals are shown only when there are any, e.g. 1234.5 gives "1,234.5".
    /// </summary>
    public static string ToCommaSeparatedString(this double value)
    {
        return value.ToString("#,0.##", CultureInfo.InvariantCulture);
    }
}
