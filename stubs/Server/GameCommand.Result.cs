// Stand-in game server: the Game command of a cleared stage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public static partial class GameCommand
    {
        // The game's ItemCategory of rhythm points.
        const int RhythmPoint = 1;

        /// <summary>
        /// A cleared stage: keeps the account's best of the song (the score, and at the difficulty
        /// the grade of the stars: difficulty * 3 + stars - 1), adds the experience (the level
        /// follows Tables/LevelData.json and each level reached gives its reward), gives the
        /// rhythm points with the bonus of the level played at (and as much again to a
        /// subscriber), adds the score to the week's and the day's league (keeping the song's best
        /// of each, and the leader card sent, leaderCardObjectID (0 for none), when the play is the
        /// best of the period) and counts the missions of a clear. Answers the rewards given.
        /// </summary>
        public static object completeStage(Request request)
        {
            var a = request.Account;
            var now = request.Server.Now;
            short musicCode = request.Param<short>("musicCode");
            int difficult = request.Param<int>("difficult");
            int score = request.Param<int>("score");
            int exp = request.Param<int>("exp");
            int gameMoney = request.Param<int>("gameMoney");
            long leaderCardObjectID = request.Param<long>("leaderCardObjectID");
            var leaderCard = a.cards.FirstOrDefault(c => c.objectID == leaderCardObjectID);

            var record = a.musicRecords.FirstOrDefault(r => r.musicCode == musicCode);
            if (record == null)
            {
                record = new UserAccount.MusicRecord { musicCode = musicCode };
                a.musicRecords.Add(record);
            }
            if (record.score < score)
            {
                record.score = score;
                record.recordTime = GameServer.Ms(now);
            }
            record.grades[difficult] = Math.Max(record.grades[difficult], difficult * 3 + request.Param<int>("starCount") - 1);

            var provides = new List<object> { Rewards.Give(a, 0, RhythmPoint, gameMoney, "clearReward") };
            int levelBonus = (int)Math.Ceiling(gameMoney * (float)Missions.FindRow("LevelData", "code", a.level)["goldBonus"]);
            if (0 < levelBonus)
                provides.Add(Rewards.Give(a, 0, RhythmPoint, levelBonus, "rpLevelBonus"));
            if (a.IsSubscribed(UserAccount.Super, now) || a.IsSubscribed(UserAccount.Special, now))
                provides.Add(Rewards.Give(a, 0, RhythmPoint, gameMoney, "rpSubscribeBonus"));

            a.accrueExp += exp;
            foreach (var row in Missions.Table("LevelData").Where(row => a.level < (int)row["code"] && (int)row["accrueExp"] <= a.accrueExp))
            {
                a.level = (int)row["code"];
                provides.Add(Rewards.Give(a, (int)row["iconType"], (int)row["icon"], (int)row["quantity"], "levelUpReward"));
            }

            long week = LeagueCommand.Week(now);
            long day = LeagueCommand.Day(now);
            a.weekScores[week] = a.weekScores.GetValueOrDefault(week) + score;
            a.dayScores[day] = a.dayScores.GetValueOrDefault(day) + score;
            var periods = new[]
            {
                (LeagueCommand.Bests(a.weekBests, week), a.weekLeaderCards, week),
                (LeagueCommand.Bests(a.dayBests, day), a.dayLeaderCards, day),
            };
            foreach (var (bests, leaderCards, key) in periods)
            {
                // The game keeps this play's card when it matches or beats the period's best.
                if (bests.Values.DefaultIfEmpty().Max() <= score)
                    leaderCards[key] = leaderCard;
                bests[musicCode] = Math.Max(bests.GetValueOrDefault(musicCode), score);
            }

            Missions.Count(a, Missions.Type.MUSIC_CLEAR, 1);
            Missions.Count(a, Missions.Type.MUSIC_EASY_CLEAR + difficult, 1);
            Missions.Count(a, Missions.Type.TAKE_SCORE, score);
            var dayRanked = LeagueCommand.Rank(request.Server.Accounts.Values, x => x.dayScores.GetValueOrDefault(day));
            // A rank mission counts the rank as the player reads it, from 1.
            Missions.Count(a, Missions.Type.ACHIEVE_DAILY_LEAGUE_RANK, dayRanked.IndexOf(a) + 1);
            return provides;
        }
    }
}
