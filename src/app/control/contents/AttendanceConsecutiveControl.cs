namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The rewards for consecutive attendance.
    /// </summary>
    public static class AttendanceConsecutiveControl
    {
        public class Data
        {
            /// <summary>
            /// Days of consecutive attendance that earn the reward.
            /// </summary>
            public short Consecutive { get; set; }
            public PackageItem Item { get; set; }
        }

        public static FastArray<Data> DisplayList { get; private set; }
    }
}
