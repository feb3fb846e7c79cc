using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.model.account;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// What the weekly and the daily league share: the ranking rows and the results of the
    /// server calls.
    /// </summary>
    public class LeagueControl
    {
        public enum LEAGUE_GET_RANK_RESULT
        {
            Ok,
            Expire,
            Network,
            Server,
            Except,
        }

        public enum LEAGUE_GET_REWARD_RESULT
        {
            Ok,
            NotRewardTiming,
            RewardPeriodOver,
            HaveReward,
        }

        /// <summary>
        /// One record in a ranking: a music and its score.
        /// </summary>
        public class Record
        {
            public short MusicID { get; set; }
            public int Score { get; set; }
        }

        /// <summary>
        /// One row of a league ranking. A row without User is a free slot (see LeagueNpcControl).
        /// </summary>
        public class Ranking
        {
            public User User { get; set; }
            /// <summary>
            /// Zero-based rank.
            /// </summary>
            public long Rank { get; set; }
            public int Score { get; set; }
            public bool IsMe { get; set; }
            public bool IsSuper { get; set; }
            public bool IsSpecial { get; set; }
            public string Name { get; set; }
            public short ProfileArtistCode { get; set; }
            public short EmblemGroupCode { get; set; }
            /// <summary>
            /// The leader card; null when none.
            /// </summary>
            public InventoryControl.CardItem CardItem { get; set; }
            /// <summary>
            /// The best record; null when none.
            /// </summary>
            public Record TopRecord { get; set; }
            /// <summary>
            /// The top records of the period.
            /// </summary>
            public List<Record> List { get; set; }

            /// <summary>
            /// Adds the images this row shows to the list.
            /// </summary>
            public void ExtractPath(List<WWWFile.DownloadPath> list)
            {
                throw new NotImplementedException();
            }
        }
    }
}
