using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// The player's best of a music: one score over the difficulties, and the grade (stars)
    /// reached at each difficulty, indexed by Difficult (ScoreGrade.None before a clear).
    /// </summary>
    public class MusicRecord
    {
        public short musicCode;
        public int score;
        public ScoreGrade[] grades;
        public int gemStat;
    }
}
