/*
 * Describes one weekly league prize: the quantity of an item given for a class and grade.
 */
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Weekly league prize table row.
    /// </summary>
    public class LeagueWeeklyRewardData
    {
        public short code;
        /// <summary>
        /// BRONZE is 0 and PLATINUM is 3.
        /// </summary>
        public LeagueWeeklyClass leagueClass;
        public int grade;
        public int quantity;
        public ItemCategory itemCategory;
    }
}
