using System.Collections.Generic;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// The reward of the last league: its final ranking, the player's row, the class it was
    /// played in and the class that follows (weekly), and the items given.
    /// </summary>
    public class LeagueRewardInfo
    {
        public List<LeagueRanking> rankingList;
        public LeagueRanking myRanking;
        public short leagueClass;
        public short updateClass;
        public List<RecentProvide> provides;
    }
}
