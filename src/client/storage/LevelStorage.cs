using com.quaretra.superstar.client.model.asset;

namespace com.quaretra.superstar.client.storage
{
    /// <summary>
    /// The level table, keyed by code.
    /// </summary>
    public class LevelStorage : Storage<short, LevelData>
    {
    }
}
