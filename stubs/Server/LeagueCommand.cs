// Stand-in game server: the League commands. The weekly league ranks the accounts of a class by
// their score of the week, the daily league all accounts by their score of the day; a board has
// Slots rows (the game fills the free ones with rivals). The reward of the last week or day goes
// by rank, per the game's league reward tables; at the end of a week the top Promote ranks move
// a class up and the bottom Degrade ranks of the board a class down.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class LeagueCommand
    {
        public const int Slots = 20;
        public const int Promote = 3;
        public const int Degrade = 3;

        // Codes of the game's LEAGUE_GET_REWARD_RESULT.
        const int NotRewardTiming = -9001;
        const int RewardPeriodOver = -9002;
        const int HaveReward = -9003;

        static readonly JArray WeeklyRewards = Missions.Table("LeagueWeeklyRewardData");
        static readonly JArray DailyRewards = Missions.Table("LeagueDailyRewardData");
        static readonly int TopClass = Missions.Table("LeagueWeeklyInfoData").Count - 1;

        /// <summary>
        /// Day number of the date: days since 1970-01-01.
        /// </summary>
        public static long Day(DateTime time)
        {
            return (time.Date - new DateTime(1970, 1, 1)).Days;
        }

        /// <summary>
        /// Week number of the date; weeks start on Monday (1970-01-01 was a Thursday).
        /// </summary>
        public static long Week(DateTime time)
        {
            return (Day(time) + 3) / 7;
        }

        internal static Dictionary<short, int> Bests(Dictionary<long, Dictionary<short, int>> bests, long key)
        {
            var songs = bests.GetValueOrDefault(key);
            if (songs == null)
                bests[key] = songs = new Dictionary<short, int>();
            return songs;
        }

        /// <summary>
        /// The class an account played the week in: a class taken with that week's reward is the
        /// next week's.
        /// </summary>
        static short ClassOf(UserAccount a, long week)
        {
            return a.rewardedWeek == week ? a.rewardedWeekClass : a.leagueClass;
        }

        /// <summary>
        /// The accounts by score, best first (then by id).
        /// </summary>
        internal static List<UserAccount> Rank(IEnumerable<UserAccount> accounts, Func<UserAccount, int> score)
        {
            return accounts.OrderByDescending(score).ThenBy(a => a.userObjectID).ToList();
        }

        /// <summary>
        /// The best score of each song the account played in the period (Record), best first; the
        /// period's leader card and the emblem of its group (-1 for none).
        /// </summary>
        static object Row(UserAccount a, int rank, int score, Func<UserAccount, Dictionary<short, int>> bests, Func<UserAccount, UserAccount.Card> leaderCard, DateTime now)
        {
            var card = leaderCard(a);
            return new
            {
                rank,
                score,
                isSuper = a.IsSubscribed(UserAccount.Super, now),
                isSpecial = a.IsSubscribed(UserAccount.Special, now),
                emblemGroupCode = card == null ? -1 : (int)Missions.FindRow("CardControl.Data", "code", card.code)["groupCode"],
                user = a.ToUser(card),
                list = bests(a).OrderByDescending(p => p.Value).Select(p => new { musicID = p.Key, score = p.Value }),
            };
        }

        /// <summary>
        /// The board: the ranked accounts, then free rows up to Slots.
        /// </summary>
        static List<object> Board(List<UserAccount> ranked, Func<UserAccount, int> score, Func<UserAccount, Dictionary<short, int>> bests, Func<UserAccount, UserAccount.Card> leaderCard, DateTime now)
        {
            var rows = ranked.Take(Slots).Select((a, i) => Row(a, i, score(a), bests, leaderCard, now)).ToList();
            while (rows.Count < Slots)
                rows.Add(new { rank = rows.Count, score = 0, user = (object)null, list = new object[0] });
            return rows;
        }

        public static object getWeeklyRank(Request request)
        {
            var me = request.Account;
            var now = request.Server.Now;
            long week = Week(now);
            Func<UserAccount, int> score = a => a.weekScores.GetValueOrDefault(week);
            Func<UserAccount, Dictionary<short, int>> bests = a => Bests(a.weekBests, week);
            Func<UserAccount, UserAccount.Card> leaderCard = a => a.weekLeaderCards.GetValueOrDefault(week);
            var ranked = Rank(request.Server.Accounts.Values.Where(a => a.leagueClass == me.leagueClass), score);
            return new
            {
                me.leagueClass,
                promote = Promote,
                degrade = Degrade,
                endTime = GameServer.Ms(new DateTime(1970, 1, 1).AddDays((week + 1) * 7 - 3)),
                isReward = me.rewardedWeek < week - 1 && 0 < me.weekScores.GetValueOrDefault(week - 1),
                myRanking = Row(me, ranked.IndexOf(me), score(me), bests, leaderCard, now),
                rankings = Board(ranked, score, bests, leaderCard, now),
            };
        }

        /// <summary>
        /// Gives the reward of last week by the account's rank among the accounts of its class
        /// that played it, and moves its class by that rank.
        /// </summary>
        public static object getWeeklyReward(Request request)
        {
            var me = request.Account;
            var now = request.Server.Now;
            long week = Week(now) - 1;
            CheckReward(me.weekScores, week, me.rewardedWeek);

            short cls = me.leagueClass;
            Func<UserAccount, int> score = a => a.weekScores.GetValueOrDefault(week);
            Func<UserAccount, Dictionary<short, int>> bests = a => Bests(a.weekBests, week);
            Func<UserAccount, UserAccount.Card> leaderCard = a => a.weekLeaderCards.GetValueOrDefault(week);
            var ranked = Rank(request.Server.Accounts.Values.Where(a => ClassOf(a, week) == cls && 0 < score(a)), score);
            int rank = ranked.IndexOf(me);
            short update = cls;
            if (rank < Promote && cls < TopClass)
                update++;
            else if (Slots - Degrade <= rank && 0 < cls)
                update--;

            var provides = WeeklyRewards.Where(r => (int)r["leagueClass"] == cls && (int)r["grade"] == rank)
                .Select(r => Rewards.Give(me, 0, (int)r["itemCategory"], (int)r["quantity"], "leagueWeeklyReward")).ToList();
            me.rewardedWeek = week;
            me.rewardedWeekClass = cls;
            me.leagueClass = update;
            return new
            {
                rankingList = ranked.Take(Slots).Select((a, i) => Row(a, i, score(a), bests, leaderCard, now)),
                myRanking = Row(me, rank, score(me), bests, leaderCard, now),
                leagueClass = cls,
                updateClass = update,
                provides,
            };
        }

        /// <summary>
        /// Refuses the reward of the period (a week or a day number) when it was taken, or when the
        /// account has no score in it: -9002 when an earlier period not rewarded has one (only the
        /// period just ended can be claimed), else -9001.
        /// </summary>
        static void CheckReward(Dictionary<long, int> scores, long period, long rewarded)
        {
            if (period <= rewarded)
                throw new ApiException(HaveReward);
            if (scores.GetValueOrDefault(period) == 0)
            {
                if (scores.Any(p => rewarded < p.Key && p.Key < period && 0 < p.Value))
                    throw new ApiException(RewardPeriodOver);
                throw new ApiException(NotRewardTiming);
            }
        }

        public static object getDailyRank(Request request)
        {
            var me = request.Account;
            var now = request.Server.Now;
            long day = Day(now);
            Func<UserAccount, int> score = a => a.dayScores.GetValueOrDefault(day);
            Func<UserAccount, Dictionary<short, int>> bests = a => Bests(a.dayBests, day);
            Func<UserAccount, UserAccount.Card> leaderCard = a => a.dayLeaderCards.GetValueOrDefault(day);
            var ranked = Rank(request.Server.Accounts.Values, score);
            return new
            {
                endTime = GameServer.Ms(now.Date.AddDays(1)),
                isReward = me.rewardedDay < day - 1 && 0 < me.dayScores.GetValueOrDefault(day - 1),
                myRanking = Row(me, ranked.IndexOf(me), score(me), bests, leaderCard, now),
                rankings = Board(ranked, score, bests, leaderCard, now),
            };
        }

        /// <summary>
        /// Gives the reward of yesterday by the account's rank among the accounts that played it.
        /// </summary>
        public static object getDailyReward(Request request)
        {
            var me = request.Account;
            var now = request.Server.Now;
            long day = Day(now) - 1;
            CheckReward(me.dayScores, day, me.rewardedDay);

            Func<UserAccount, int> score = a => a.dayScores.GetValueOrDefault(day);
            Func<UserAccount, Dictionary<short, int>> bests = a => Bests(a.dayBests, day);
            Func<UserAccount, UserAccount.Card> leaderCard = a => a.dayLeaderCards.GetValueOrDefault(day);
            var ranked = Rank(request.Server.Accounts.Values.Where(a => 0 < score(a)), score);
            int rank = ranked.IndexOf(me);
            var provides = DailyRewards.Where(r => (int)r["grade"] == rank)
                .Select(r => Rewards.Give(me, 0, (int)r["itemCategory"], (int)r["quantity"], "leagueDailyReward")).ToList();
            me.rewardedDay = day;
            return new
            {
                rankingList = ranked.Take(Slots).Select((a, i) => Row(a, i, score(a), bests, leaderCard, now)),
                myRanking = Row(me, rank, score(me), bests, leaderCard, now),
                provides,
            };
        }
    }
}
