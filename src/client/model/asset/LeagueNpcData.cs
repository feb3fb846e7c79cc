namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Filler rival table row; nickname is a locale id, artist an artist code.
    /// </summary>
    public class LeagueNpcData
    {
        public int nickname;
        public short artist;
    }
}
