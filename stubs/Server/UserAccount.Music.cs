// Stand-in game server: the songs of an account, as the Music commands keep them.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class UserAccount
    {
        /// <summary>
        /// The account's best of a song: one score, and the grade reached at each difficulty
        /// (the game's ScoreGrade: difficulty * 3 + stars - 1; -1 before a clear).
        /// </summary>
        public class MusicRecord
        {
            public short musicCode;
            public int score;
            public long recordTime;
            public int[] grades = { -1, -1, -1 };
        }

        /// <summary>
        /// The songs of a locked type (not FREE) that the account has unlocked.
        /// </summary>
        public List<short> unlockedMusics = new List<short>();

        public List<MusicRecord> musicRecords = new List<MusicRecord>();

        /// <summary>
        /// Whether the song of that row of the game's song table is locked for the account: of a
        /// locked type (not FREE, 0) and not unlocked.
        /// </summary>
        public bool IsLocked(JToken row)
        {
            return (int)row["musicType"] != 0 && !unlockedMusics.Contains((short)row["code"]);
        }
    }
}
