using com.quaretra.superstar.client.model.asset;

namespace com.quaretra.superstar.client.storage
{
    /// <summary>
    /// The daily mission table, keyed by code.
    /// </summary>
    public class MissionDailyStorage : Storage<short, MissionDailyData>
    {
    }
}
