namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// Attendance state of the month as the server sends it. consecutiveCount is the longest run
    /// of attended days in the month; takeReward has bit day - 1 set for each attended day.
    /// </summary>
    public class AttendanceInfo
    {
        public short consecutiveCount;
        public int replenishmentCount;
        public int takeReward;

        /// <summary>
        /// Claimed flag of each day of the month, index = day - 1.
        /// </summary>
        public bool[] GetTakeRewardArray()
        {
            bool[] days = new bool[31];
            for (int i = 0; i < days.Length; i++)
            {
                days[i] = (takeReward & (1 << i)) != 0;
            }
            return days;
        }
    }
}
