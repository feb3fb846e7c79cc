namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Weekly league class table row, keyed by class; className is a locale id.
    /// </summary>
    public class LeagueWeeklyInfoData
    {
        public int className;
    }
}
