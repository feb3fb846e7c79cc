using System;
using System.Collections.Generic;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The daily league: the ranking of the day and the reward of the finished day.
    /// </summary>
    public class LeagueDailyControl : LeagueControl
    {
        /// <summary>
        /// The reward of a finished day.
        /// </summary>
        public class Reward
        {
            /// <summary>
            /// Zero-based rank.
            /// </summary>
            public int Rank { get; set; }
            public List<ProvideControl.Data> ProvideList { get; set; }
        }

        /// <summary>
        /// A reward of a finished day is waiting to be claimed.
        /// </summary>
        public static bool IsReward { get; private set; }

        public static Ranking MyRanking { get; private set; }

        public static Ranking[] RankingList { get; private set; }

        public static string TitleText { get; private set; }

        public static DateTime EndTime { get; private set; }

        public static Ranking Find(int index)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null when the user is not in the ranking.
        /// </summary>
        public static Ranking GetRanking(long objectId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The reward tiers of the daily league.
        /// </summary>
        public static List<LeagueDailyRewardControl.Data> GetRewardDatas()
        {
            throw new NotImplementedException();
        }

        public static void GetRank(Action<LEAGUE_GET_RANK_RESULT> callback)
        {
            throw new NotImplementedException();
        }

        public static void GetReward(Action<LEAGUE_GET_REWARD_RESULT, Reward> callback)
        {
            throw new NotImplementedException();
        }
    }
}
