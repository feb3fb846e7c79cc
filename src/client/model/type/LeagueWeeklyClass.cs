namespace com.quaretra.superstar.client.model.type
{
    /// <summary>
    /// Class of a weekly league, lowest first; the values are the rows of LeagueWeeklyInfoData.
    /// </summary>
    public enum LeagueWeeklyClass
    {
        BRONZE,
        SILVER,
        GOLD,
        PLATINUM,
    }
}
