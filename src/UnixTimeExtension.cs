using System;

/// <summary>
/// Conversions of Unix times in milliseconds.
/// </summary>
public static class UnixTimeExtension
{
    /// <summary>
    /// The time of a Unix time in milliseconds; the inverse of TimeExtension.DateTimeToUnixTimeMs.
    /// </summary>
    public static DateTime MsToDateTime(this long ms)
    {
        return DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime;
    }

    /// <summary>
    /// Milliseconds to whole seconds.
    /// </summary>
    public static long MsToSec(this long ms)
    {
        return ms / 1000;
    }
}
