// Stand-in game server: the Music commands.
using System.Collections.Generic;
using System.Linq;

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
            var locked = Missions.Table("MusicControl.Data").Where(a.IsLocked).Select(row => (short)row["code"]);
            return new { records = a.musicRecords, lockedMusics = locked };
        }

        /// <summary>
        /// The first of the song's ranking: the best score of the song over every account, with the
        /// account's leader card of the week; null when no account has a record of it.
        /// </summary>
        public static object getWorldRanker(Request request)
        {
            var me = request.Account;
            var now = request.Server.Now;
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
                isSuper = best.a.IsSubscribed(UserAccount.Super, now),
                user = best.a.ToUser(best.a.weekLeaderCards.GetValueOrDefault(LeagueCommand.Week(now))),
            };
        }
    }
}
