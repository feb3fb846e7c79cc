// Stand-in game server: the attendance of an account, as the Attendance commands keep it.
using System;
using System.Collections.Generic;

namespace Server
{
    public partial class UserAccount
    {
        /// <summary>
        /// The dates attended: checked in on the day, or filled later.
        /// </summary>
        public HashSet<DateTime> attendance = new HashSet<DateTime>();
        /// <summary>
        /// Replenish items: each fills a missed day in place of diamonds.
        /// </summary>
        public int replenishmentCount;
    }
}
