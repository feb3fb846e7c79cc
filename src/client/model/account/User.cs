namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// Profile of a user; profileImage is an artist code.
    /// </summary>
    public class User
    {
        public long objectID;
        public string nickname;
        public short profileImage;
        public int level;
        public Card leaderCard;
    }
}
