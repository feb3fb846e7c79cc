using com.quaretra.superstar.client.model.asset;

namespace com.quaretra.superstar.client.storage
{
    /// <summary>
    /// The league rival table, keyed by code.
    /// </summary>
    public class LeagueNpcStorage : Storage<short, LeagueNpcData>
    {
    }
}
