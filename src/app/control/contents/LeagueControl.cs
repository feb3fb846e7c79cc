using System;
using System.Collections.Generic;
using com.quaretra.superstar.client;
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
            Except,
        }

        // Server codes of the reward claims.
        private const int CODE_NOT_REWARD_TIMING = -9001;
        private const int CODE_REWARD_PERIOD_OVER = -9002;
        private const int CODE_HAVE_REWARD = -9003;
        private const int CODE_INVALID_TOKEN = -2001;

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
            public Ranking(LeagueRanking info)
            {
                User = info.user;
                Rank = info.rank;
                Score = info.score;
                IsMe = (User != null && User.objectID == Client.userObjectID);
                IsSuper = info.isSuper;
                IsSpecial = info.isSpecial;
                EmblemGroupCode = info.emblemGroupCode;
                CardItem = InventoryControl.ToLeaderCardItem(User?.leaderCard, IsMe);
                List = info.list.ConvertAll(record => new Record { MusicID = record.musicID, Score = record.score });
                TopRecord = (0 < List.Count) ? List[0] : null;
            }

            public User User { get; set; }
            /// <summary>
            /// Zero-based rank.
            /// </summary>
            public long Rank { get; set; }
            public int Score { get; set; }
            public bool IsMe { get; set; }
            public bool IsSuper { get; set; }
            public bool IsSpecial { get; set; }
            public string Name
            {
                get { return User.nickname; }
            }
            public short ProfileArtistCode
            {
                get { return User.profileImage; }
            }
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
                AssetControl.AddPathSafe(list, ViewControl.ToProfilePath(ProfileArtistCode));
                AssetControl.AddPathSafe(list, ViewControl.ToEmblemPath(EmblemGroupCode));
            }
        }

        /// <summary>
        /// The rows of the ranking, index = rank; the free slots get rivals of LeagueNpcControl,
        /// drawn anew when the league of endTime is not the one they were drawn for.
        /// </summary>
        protected static Ranking[] ToRankingList(LeagueRankInfo info, bool isWeekly)
        {
            Ranking[] list = info.rankings.ConvertAll(row => new Ranking(row)).ToArray();
            string key = isWeekly ? "npc_league_weekly" : "npc_league_daily";
            if (UserControl.Prefs.GetString(key, "") != info.endTime.ToString())
            {
                UserControl.Prefs.SetString(key, info.endTime.ToString(), true);
                if (isWeekly)
                {
                    LeagueNpcControl.IsWeeklyBuilding = true;
                }
                else
                {
                    LeagueNpcControl.IsDailyBuilding = true;
                }
            }
            LeagueNpcControl.SetupNpc(list, list.Length, isWeekly);
            return list;
        }

        protected static LEAGUE_GET_RANK_RESULT ToRankResult(Client.NetworkHandler handle)
        {
            if (handle.isSucceed)
            {
                return LEAGUE_GET_RANK_RESULT.Ok;
            }
            if (handle.code == CODE_INVALID_TOKEN)
            {
                return LEAGUE_GET_RANK_RESULT.Expire;
            }
            switch (handle.status)
            {
                case Client.NetworkHandler.STATUS.FailedApi:
                    return LEAGUE_GET_RANK_RESULT.Server;
                case Client.NetworkHandler.STATUS.FailedHttp:
                case Client.NetworkHandler.STATUS.FailedTimeout:
                    return LEAGUE_GET_RANK_RESULT.Network;
            }
            return LEAGUE_GET_RANK_RESULT.Except;
        }

        protected static LEAGUE_GET_REWARD_RESULT ToRewardResult(Client.NetworkHandler handle)
        {
            if (handle.isSucceed)
            {
                return LEAGUE_GET_REWARD_RESULT.Ok;
            }
            switch (handle.code)
            {
                case CODE_NOT_REWARD_TIMING:
                    return LEAGUE_GET_REWARD_RESULT.NotRewardTiming;
                case CODE_REWARD_PERIOD_OVER:
                    return LEAGUE_GET_REWARD_RESULT.RewardPeriodOver;
                case CODE_HAVE_REWARD:
                    return LEAGUE_GET_REWARD_RESULT.HaveReward;
            }
            return LEAGUE_GET_REWARD_RESULT.Except;
        }
    }
}
