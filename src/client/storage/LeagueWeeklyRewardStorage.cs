using com.quaretra.superstar.client.model.asset;

namespace com.quaretra.superstar.client.storage
{
    /// <summary>
    /// The weekly league prize table, keyed by code.
    /// </summary>
    public class LeagueWeeklyRewardStorage : Storage<short, LeagueWeeklyRewardData>
    {
    }
}
