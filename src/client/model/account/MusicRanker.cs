namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// A row of a music's ranking: a player's best score of the music; rank is zero-based.
    /// </summary>
    public class MusicRanker
    {
        public long rank;
        public int score;
        public bool isMe;
        public bool isSuper;
        public User user;
    }
}
