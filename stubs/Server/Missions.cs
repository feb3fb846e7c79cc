// Stand-in game server: the daily missions of an account, made from the game's mission table
// (Tables/MissionDailyData.json) on the first use of a day and counted by the handlers of the
// requests that do what a mission asks.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Missions
    {
        /// <summary>
        /// The mission types of the table, numbered as the game's MissionDailyType.
        /// </summary>
        public enum Type
        {
            MUSIC_CLEAR = 0,
            MUSIC_EASY_CLEAR = 1,
            MUSIC_HARD_CLEAR = 3,
            TAKE_SCORE = 4,
            CONSUME_RHYTHM_POINT = 5,
            BUY_CARD_NORMAL = 7,
            TRY_CARD_INTENSIFY = 9,
            ACHIEVE_DAILY_LEAGUE_RANK = 14,
            TRY_CARD_UPGRADE = 20,
        }

        /// <summary>
        /// One mission of the day as Game/getMissionStatus answers it; createdAt in Unix ms.
        /// </summary>
        public class Status
        {
            public short missionID;
            public Type type;
            public long createdAt;
            public bool isTakeReward;
            public int value;
        }

        /// <summary>
        /// The value of a rank mission before the account has a daily league rank.
        /// </summary>
        const int NoRank = int.MaxValue;

        /// <summary>
        /// The rows of the game's table Tables/name.json.
        /// </summary>
        internal static JArray Table(string name)
        {
            return GameServer.ReadData<JArray>(name, "Tables");
        }

        /// <summary>
        /// The row of the table whose field has the value; null when none has.
        /// </summary>
        internal static JObject FindRow(string table, string field, int value)
        {
            return Table(table).Cast<JObject>().FirstOrDefault(row => (int)row[field] == value);
        }

        internal static bool IsToday(long ms, DateTime now)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime.Date == now.Date;
        }

        /// <summary>
        /// Today's missions of the account (now is the server's time): the table rows for its
        /// level, made afresh when the ones it has are of an earlier day.
        /// </summary>
        public static List<Status> Today(UserAccount account, DateTime now)
        {
            if (account.missions.Count == 0 || !IsToday(account.missions[0].createdAt, now))
            {
                long createdAt = GameServer.Ms(now);
                account.missions = Table("MissionDailyData").Where(row => account.level <= (int)row["levelBelow"]).Select(row => new Status
                {
                    missionID = (short)row["code"],
                    type = (Type)(int)row["type"],
                    createdAt = createdAt,
                    value = (Type)(int)row["type"] == Type.ACHIEVE_DAILY_LEAGUE_RANK ? NoRank : 0,
                }).ToList();
            }
            return account.missions;
        }

        /// <summary>
        /// Counts amount to the account's missions of the type, as the game does: a score or a
        /// rank replaces the value, every other amount is added. The handlers of the requests that
        /// do it call this (stage result, card purchase, rhythm points spent, daily league rank).
        /// They count into the missions of the day of the account's last Game/getMissionStatus,
        /// which the game asks for at each login and after midnight.
        /// </summary>
        public static void Count(UserAccount account, Type type, int amount)
        {
            foreach (var mission in account.missions.Where(m => m.type == type))
            {
                if (type == Type.TAKE_SCORE || type == Type.ACHIEVE_DAILY_LEAGUE_RANK)
                    mission.value = amount;
                else
                    mission.value += amount;
            }
        }

        /// <summary>
        /// A rank mission is met at the target rank or better, any other at the target or more.
        /// </summary>
        internal static bool IsCleared(Status mission, int target)
        {
            return mission.type == Type.ACHIEVE_DAILY_LEAGUE_RANK ? mission.value <= target : mission.value >= target;
        }
    }
}
