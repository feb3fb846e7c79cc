/*
 * Loads weekly league reward entries from LeagueWeeklyRewardStorage into a static map keyed by
 * short code. Each Data reads the class, grade, quantity and item category straight from its
 * asset. Open rebuilds the map, Find looks entries up, and Close drops it.
 */
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.client.storage;
using System.Collections.Generic;

namespace com.quaretra.superstar.app.control.contents
{
    public class LeagueWeeklyRewardControl
    {
        #region Inner classes
        public class Data
        {
            private LeagueWeeklyRewardData Asset;

            public Data(LeagueWeeklyRewardData asset)
            {
                Asset = asset;
            }

            public short Code
            {
                get { return Asset.code; }
            }
            public LeagueWeeklyClass LeagueClass
            {
                get { return Asset.leagueClass; }
            }
            public int Grade
            {
                get { return Asset.grade; }
            }
            public int Quantity
            {
                get { return Asset.quantity; }
            }
            public ItemCategory ItemType
            {
                get { return Asset.itemCategory; }
            }
        }
        #endregion

        #region Storage
        private const string CLASSNAME = "LeagueWeeklyRewardControl";

        public static Dictionary<short, Data> Map { get; private set; }

        public static bool IsOpened { get; private set; }

        public static void Open()
        {
            // Closing first means a second Open replaces the map rather than merging into it.
            Close();

            IsOpened = true;

            Map = new Dictionary<short, Data>(LeagueWeeklyRewardStorage.Count);

            foreach (var pair in LeagueWeeklyRewardStorage.KeyValues)
            {
                // Dictionary.Add throws if a key repeats, so storage keys must be distinct.
                Map.Add(pair.Key, new Data(pair.Value));
            }
        }

        /// <summary>
        /// Checking IsOpened first keeps a lookup before Open from touching the null Map; it
        /// returns null in that case and for unknown codes.
        /// </summary>
        public static Data Find(short code)
        {
            Data data;
            if (IsOpened && Map.TryGetValue(code, out data))
            {
                return data;
            }
            return null;
        }

        public static void Close()
        {
            if (IsOpened)
            {
                IsOpened = false;
                Map = null;
            }
        }
        #endregion
    }
}
