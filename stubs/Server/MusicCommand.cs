// Stand-in game server: the Music commands.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class MusicCommand
    {
        /// <summary>
        /// The account's records, and the songs still locked for it: those of the game's song
        /// table whose type is not FREE (0) and that it has not unlocked.
        /// </summary>
        public static object getMusicList(Request request)
        {
            var a = request.Account;
            var table = JArray.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Tables", "MusicControl.Data.json")));
            var locked = table.Where(row => (int)row["musicType"] != 0 && !a.unlockedMusics.Contains((short)row["code"])).Select(row => (short)row["code"]);
            return new { records = a.musicRecords, lockedMusics = locked };
        }

        /// <summary>
        /// The first of the song's ranking: the best score of the song over every account; null
        /// when no account has a record of it.
        /// </summary>
        public static object getWorldRanker(Request request)
        {
            var me = request.Account;
            short code = request.Param<short>("musicCode");
            var best = request.Server.Accounts.Values
                .Select(a => new { a, record = a.musicRecords.FirstOrDefault(r => r.musicCode == code) })
                .Where(x => x.record != null)
                .OrderByDescending(x => x.record.score).ThenBy(x => x.record.recordTime)
                .FirstOrDefault();
            if (best == null)
                return null;
            return new
            {
                rank = 0,
                best.record.score,
                isMe = best.a == me,
                best.a.isSuper,
                user = new { objectID = best.a.userObjectID, best.a.nickname, best.a.profileImage, best.a.level },
            };
        }
    }
}
