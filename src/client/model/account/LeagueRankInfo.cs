using System.Collections.Generic;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// The league now: the player's class (weekly), how many ranks go up and down at its end
    /// (weekly), its end in Unix ms, whether the reward of the last one waits, and its ranking.
    /// </summary>
    public class LeagueRankInfo
    {
        public short leagueClass;
        public int promote;
        public int degrade;
        public long endTime;
        public bool isReward;
        public LeagueRanking myRanking;
        public List<LeagueRanking> rankings;
    }
}
