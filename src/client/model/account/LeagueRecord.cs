namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// A record of a league ranking: a music and its score.
    /// </summary>
    public class LeagueRecord
    {
        public short musicID;
        public int score;
    }
}
