/*
 * Open copies every LeagueDailyRewardData in storage into Map, keyed by its reward code, each
 * wrapped in a Data that reads grade, quantity and item category straight from the asset. Map is
 * null until Open runs; LeagueDailyControl.GetRewardDatas reads its values sorted by Grade.
 */
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.client.storage;
using System.Collections.Generic;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// Read-only view of daily league prizes keyed by reward code.
    /// </summary>
    public class LeagueDailyRewardControl
    {
        #region Inner classes
        public class Data
        {
            private LeagueDailyRewardData Asset;

            public Data(LeagueDailyRewardData asset)
            {
                Asset = asset;
            }

            /// <summary>
            /// The zero-based rank that wins the prize.
            /// </summary>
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
        public static Dictionary<short, Data> Map { get; private set; }

        public static void Open()
        {
            // Each call builds a new dictionary sized to the storage count, so calling Open again
            // replaces Map instead of adding to it.
            Map = new Dictionary<short, Data>(Storage<short, LeagueDailyRewardData>.Count);

            foreach (var pair in Storage<short, LeagueDailyRewardData>.KeyValues)
            {
                Map.Add(pair.Key, new Data(pair.Value));
            }
        }
        #endregion
    }
}
