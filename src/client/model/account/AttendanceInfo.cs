using System;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// Attendance state of the month as the server sends it.
    /// </summary>
    public class AttendanceInfo
    {
        public short consecutiveCount;
        public int replenishmentCount;

        /// <summary>
        /// Claimed flag of each day of the month, index = day - 1.
        /// </summary>
        public bool[] GetTakeRewardArray()
        {
            throw new NotImplementedException();
        }
    }
}
