using System.Collections.Generic;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.client.storage;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The attendance rewards of the days of a month, keyed by day (1..31); its Data are the
    /// rows of the attendance table.
    /// </summary>
    public static class AttendanceControl
    {
        /// <summary>
        /// One item of a gift box or birthday reward.
        /// </summary>
        public class ItemData
        {
            public short IconType { get; set; }
            public short Icon { get; set; }
            public int Quantity { get; set; }
        }

        public class Data
        {
            // The reward shown on the day.
            public IconType HeaderIconType { get; set; }
            public short HeaderIcon { get; set; }
            public int HeaderQuantity { get; set; }
            public AttendanceEventType Type { get; set; }
            /// <summary>
            /// Set on a birthday reward.
            /// </summary>
            public short? Birthday { get; set; }
            /// <summary>
            /// The contents of a gift box or birthday reward.
            /// </summary>
            public List<ItemData> Item { get; set; }
        }

        public static Dictionary<short, Data> Map { get; private set; }

        public static void Open()
        {
            Map = new Dictionary<short, Data>(Storage<short, Data>.Count);
            foreach (var pair in Storage<short, Data>.KeyValues)
            {
                Map.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Returns null for a day without a reward.
        /// </summary>
        public static Data Find(short day)
        {
            Data data;
            if (Map.TryGetValue(day, out data))
            {
                return data;
            }
            return null;
        }
    }
}
