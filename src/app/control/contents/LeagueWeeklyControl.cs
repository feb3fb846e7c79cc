using System;
using System.Collections.Generic;
using UnityEngine;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.client;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model.account;
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.client.storage;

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
            public RewardRanking(LeagueRanking info)
            {
                Rank = (int)info.rank;
                Score = info.score;
                IsMe = (info.user.objectID == Client.userObjectID);
                IsSuper = info.isSuper;
                Name = info.user.nickname;
                ProfileArtistCode = info.user.profileImage;
                EmblemGroupCode = info.emblemGroupCode;
                CardItem = InventoryControl.ToLeaderCardItem(info.user.leaderCard, IsMe);
            }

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
                AssetControl.AddPathSafe(list, ViewControl.ToProfilePath(ProfileArtistCode));
                AssetControl.AddPathSafe(list, ViewControl.ToEmblemPath(EmblemGroupCode));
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

        /// <summary>
        /// The player's class.
        /// </summary>
        public static LeagueWeeklyClass LeagueClass { get; private set; }

        // Colours of the classes, by class.
        private static readonly Color[] ClassColors =
        {
            SSColor.Convert(205, 127, 50),
            SSColor.Convert(192, 192, 192),
            SSColor.Convert(255, 215, 0),
            SSColor.Convert(229, 228, 226),
        };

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
        /// The reward tiers of the player's class.
        /// </summary>
        public static List<LeagueWeeklyRewardControl.Data> GetRewardDatas()
        {
            List<LeagueWeeklyRewardControl.Data> list = new List<LeagueWeeklyRewardControl.Data>(LeagueWeeklyRewardControl.Map.Values);
            list.RemoveAll(data => data.LeagueClass != LeagueClass);
            list.Sort((a, b) => a.Grade.CompareTo(b.Grade));
            return list;
        }

        /// <summary>
        /// Takes the league of the player's class and whether last week's reward waits; the top
        /// bar and the boards are told.
        /// </summary>
        public static void GetRank(Action<LEAGUE_GET_RANK_RESULT> callback)
        {
            League.getWeeklyRank((handle, info) =>
            {
                if (handle.isSucceed)
                {
                    LeagueClass = (LeagueWeeklyClass)info.leagueClass;
                    short cls = info.leagueClass;
                    Promote = info.promote;
                    Degrade = info.degrade;
                    EndTime = info.endTime.MsToDateTime();
                    IsReward = info.isReward;
                    RankingList = ToRankingList(info, true);
                    MyRanking = new Ranking(info.myRanking);
                    TitleText = LocaleControl.GetString(30111002);
                    ClassName = LocaleControl.GetString(Storage<short, LeagueWeeklyInfoData>.Find(cls).className);
                    ClassColor = ClassColors[cls];
                    TinyTrophy = Resources.Load<Texture2D>("Textures/League/trophy_tiny_" + cls);
                    SmallTrophy = Resources.Load<Texture2D>("Textures/League/trophy_small_" + cls);
                    LargeTrophy = FindTrophy(TROPHY_TYPE.Large, cls);
                    ObserverMap.NotifyObservers((int)ObserverClass.Event.UPDATE_LEAGUE);
                    ObserverMap.NotifyObservers((int)ObserverMap.EVENT_UPDATE.USER_RANK_LEAGUE);
                }
                callback(ToRankResult(handle));
            });
        }

        /// <summary>
        /// Claims last week's reward. IsReward stays as it is until GetRank.
        /// </summary>
        public static void GetReward(Action<LEAGUE_GET_REWARD_RESULT, Reward> callback)
        {
            League.getWeeklyReward((handle, info) =>
            {
                Reward reward = null;
                if (handle.isSucceed)
                {
                    reward = new Reward();
                    reward.RankingList = info.rankingList.ConvertAll(row => new RewardRanking(row));
                    reward.MyRanking = new RewardRanking(info.myRanking);
                    reward.LeagueClass = (LeagueWeeklyClass)info.leagueClass;
                    reward.UpdateClass = (LeagueWeeklyClass)info.updateClass;
                    reward.ProvideList = ProvideControl.CreateList(info.provides);
                }
                callback(ToRewardResult(handle), reward);
            });
        }
    }
}
