namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// A member of a fandom; fandomId 0 for a player in no fandom.
    /// </summary>
    public class FandomMember
    {
        public long fandomId;
        public string nickname;
        public bool isMaster;
    }
}
