using System;
using System.Collections.Generic;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.client.command;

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

        /// <summary>
        /// The row of the rank index; null when there is none.
        /// </summary>
        public static Ranking Find(int index)
        {
            return (0 <= index && index < RankingList.Length) ? RankingList[index] : null;
        }

        /// <summary>
        /// Returns null when the user is not in the ranking; the rivals (objectID -1) are no users.
        /// </summary>
        public static Ranking GetRanking(long objectId)
        {
            return (0 <= objectId) ? Array.Find(RankingList, ranking => ranking.User.objectID == objectId) : null;
        }

        /// <summary>
        /// The reward tiers of the daily league.
        /// </summary>
        public static List<LeagueDailyRewardControl.Data> GetRewardDatas()
        {
            List<LeagueDailyRewardControl.Data> list = new List<LeagueDailyRewardControl.Data>(LeagueDailyRewardControl.Map.Values);
            list.Sort((a, b) => a.Grade.CompareTo(b.Grade));
            return list;
        }

        /// <summary>
        /// Takes today's league and whether yesterday's reward waits; the boards are told.
        /// </summary>
        public static void GetRank(Action<LEAGUE_GET_RANK_RESULT> callback)
        {
            League.getDailyRank((handle, info) =>
            {
                if (handle.isSucceed)
                {
                    EndTime = info.endTime.MsToDateTime();
                    IsReward = info.isReward;
                    RankingList = ToRankingList(info, false);
                    MyRanking = new Ranking(info.myRanking);
                    TitleText = LocaleControl.GetString(30111001);
                    ObserverMap.NotifyObservers((int)ObserverMap.EVENT_UPDATE.USER_RANK);
                }
                callback(ToRankResult(handle));
            });
        }

        /// <summary>
        /// Claims yesterday's reward. IsReward stays as it is until GetRank.
        /// </summary>
        public static void GetReward(Action<LEAGUE_GET_REWARD_RESULT, Reward> callback)
        {
            League.getDailyReward((handle, info) =>
            {
                Reward reward = null;
                if (handle.isSucceed)
                {
                    reward = new Reward();
                    reward.Rank = (int)info.myRanking.rank;
                    reward.ProvideList = ProvideControl.CreateList(info.provides);
                }
                callback(ToRewardResult(handle), reward);
            });
        }
    }
}
