using System;
using System.Collections.Generic;
using UnityEngine;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The weekly league: the player's class, the ranking of the week and the reward of the
    /// finished week.
    /// </summary>
    public class LeagueWeeklyControl : LeagueControl
    {
        public enum TROPHY_TYPE
        {
            Large,
        }

        /// <summary>
        /// One row of the final ranking of a finished week.
        /// </summary>
        public class RewardRanking
        {
            /// <summary>
            /// Zero-based rank.
            /// </summary>
            public int Rank { get; set; }
            public int Score { get; set; }
            public bool IsMe { get; set; }
            public bool IsSuper { get; set; }
            public string Name { get; set; }
            public short ProfileArtistCode { get; set; }
            public short EmblemGroupCode { get; set; }
            public InventoryControl.CardItem CardItem { get; set; }

            /// <summary>
            /// Adds the images this row shows to the list.
            /// </summary>
            public void ExtractPath(List<WWWFile.DownloadPath> list)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The reward of a finished week.
        /// </summary>
        public class Reward
        {
            public List<RewardRanking> RankingList { get; set; }
            public RewardRanking MyRanking { get; set; }
            /// <summary>
            /// The class of the finished week.
            /// </summary>
            public LeagueWeeklyClass LeagueClass { get; set; }
            /// <summary>
            /// The class of the new week.
            /// </summary>
            public LeagueWeeklyClass UpdateClass { get; set; }
            public List<ProvideControl.Data> ProvideList { get; set; }
        }

        /// <summary>
        /// A reward of a finished week is waiting to be claimed.
        /// </summary>
        public static bool IsReward { get; private set; }

        public static Ranking MyRanking { get; private set; }

        public static Ranking[] RankingList { get; private set; }

        public static string TitleText { get; private set; }

        public static DateTime EndTime { get; private set; }

        public static string ClassName { get; private set; }

        public static Color ClassColor { get; private set; }

        /// <summary>
        /// How many ranks are promoted and degraded at the end of the week.
        /// </summary>
        public static int Promote { get; private set; }
        public static int Degrade { get; private set; }

        // Trophies of the player's class.
        public static Texture2D TinyTrophy { get; private set; }
        public static Texture2D SmallTrophy { get; private set; }
        public static Texture2D LargeTrophy { get; private set; }

        /// <summary>
        /// The large trophies of every class, by class.
        /// </summary>
        private static Dictionary<short, Texture2D> LargeTrophies;

        public static void LoadTextures()
        {
            LargeTrophies = new Dictionary<short, Texture2D>();
            foreach (LeagueWeeklyClass leagueClass in Enum.GetValues(typeof(LeagueWeeklyClass)))
            {
                LargeTrophies[(short)leagueClass] = Resources.Load<Texture2D>("Textures/League/trophy_large_" + (short)leagueClass);
            }
        }

        public static void UnloadTextures()
        {
            LargeTrophies = null;
        }

        /// <summary>
        /// The trophy of a class.
        /// </summary>
        public static Texture2D FindTrophy(TROPHY_TYPE type, short leagueClass)
        {
            return LargeTrophies[leagueClass];
        }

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
        /// The reward tiers of the player's class.
        /// </summary>
        public static List<LeagueWeeklyRewardControl.Data> GetRewardDatas()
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
