using System.Collections.Generic;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// One row of a league ranking; rank counts from 0. A row without user is a free slot.
    /// list holds the best records of the period, best first.
    /// </summary>
    public class LeagueRanking
    {
        public long rank;
        public int score;
        public bool isSuper;
        public bool isSpecial;
        public short emblemGroupCode;
        public User user;
        public List<LeagueRecord> list;
    }
}
