namespace System
{
    /// <summary>
    /// Conversions between times and Unix times.
    /// </summary>
    public static class TimeExtension
    {
        /// <summary>
        /// Milliseconds since 1970-01-01 00:00 UTC; a time of unspecified kind counts as local.
        /// </summary>
        public static long DateTimeToUnixTimeMs(this DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }
    }
}
