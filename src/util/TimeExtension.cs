namespace System
{
    /// <summary>
    /// Conversions between times and Unix times.
    /// </summary>
    public static class TimeExtension
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Milliseconds since 1970-01-01 00:00 UTC; a time of unspecified kind counts as local.
        /// </summary>
        public static long DateTimeToUnixTimeMs(this DateTime time)
        {
            return (long)(time.ToUniversalTime() - UnixEpoch).TotalMilliseconds;
        }
    }
}
