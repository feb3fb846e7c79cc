using com.quaretra.superstar.client.storage;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The rewards for consecutive attendance; its Data are the rows of the streak table, in
    /// order of Consecutive.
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

        public static void Open()
        {
            DisplayList = new FastArray<Data>(Storage<short, Data>.Count);
            foreach (Data data in Storage<short, Data>.Values)
            {
                DisplayList.Add(data);
            }
        }
    }
}
