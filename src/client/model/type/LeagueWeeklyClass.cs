namespace com.quaretra.superstar.client.model.type
{
    /// <summary>
    /// Class of a weekly league. No value is named by the code yet.
    /// </summary>
    public enum LeagueWeeklyClass
    {
    }
}
