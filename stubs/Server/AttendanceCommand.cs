// Stand-in game server: the Attendance commands. A day's reward and the streak rewards come from
// the game's attendance tables; the streak is the longest run of attended days in the month.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class AttendanceCommand
    {
        /// <summary>
        /// Diamonds that fill a missed day when the account has no replenish item.
        /// </summary>
        public const int ReplenishCost = 10;

        // Codes of the game's CHECK_ATTENDANCE_RESULT.
        const int InvalidDateTime = -12001;
        const int NotEnoughDiamond = -12008;
        const int AlreadyTakeReward = -12009;

        // AttendanceEventType.
        const int Double = 1;
        const int DoubleForSubscribe = 2;

        // IconType of the rewards that hold a list of items.
        const int GiftBox = 3;
        const int BirthDay = 4;

        static readonly JArray DayRewards = Missions.Table("AttendanceControl.Data");
        static readonly JArray StreakRewards = Missions.Table("AttendanceConsecutiveControl.Data");

        /// <summary>
        /// The attended days of this month (bit day - 1), the streak and the replenish items.
        /// </summary>
        public static object getAttendanceInfo(Request request)
        {
            var a = request.Account;
            int days = Days(a, request.Server.Now);
            return new { consecutiveCount = Streak(days), a.replenishmentCount, takeReward = days };
        }

        /// <summary>
        /// Checks in today (month and day as the game sees them).
        /// </summary>
        public static object checkAttendance(Request request)
        {
            var a = request.Account;
            DateTime today = request.Server.Now.Date;
            if (request.Param<int>("month") != today.Month || request.Param<int>("day") != today.Day)
                throw new ApiException(InvalidDateTime);
            if (a.attendance.Contains(today))
                throw new ApiException(AlreadyTakeReward);
            return Attend(a, today);
        }

        /// <summary>
        /// Fills a missed day of this month before today: with a replenish item if the account has
        /// one, else for ReplenishCost diamonds.
        /// </summary>
        public static object requestReplenishment(Request request)
        {
            var a = request.Account;
            DateTime today = request.Server.Now.Date;
            int selectedDay = request.Param<int>("selectedDay");
            if (request.Param<int>("month") != today.Month || request.Param<int>("day") != today.Day || selectedDay < 1 || today.Day <= selectedDay)
                throw new ApiException(InvalidDateTime);
            DateTime date = today.AddDays(selectedDay - today.Day);
            if (a.attendance.Contains(date))
                throw new ApiException(AlreadyTakeReward);
            bool useItem = 0 < a.replenishmentCount;
            if (!useItem && a.diamond < ReplenishCost)
                throw new ApiException(NotEnoughDiamond);
            var provided = Attend(a, date);
            if (useItem)
                a.replenishmentCount--;
            else
                a.diamond -= ReplenishCost;
            return provided;
        }

        /// <summary>
        /// Marks the date attended and gives its reward (doubled on a double event, or on a
        /// subscriber's one for an account subscribed on the date), and the reward of each streak
        /// milestone that the longest run reaches for the first time.
        /// </summary>
        static object Attend(UserAccount a, DateTime date)
        {
            int days = Days(a, date);
            int before = Streak(days);
            int after = Streak(days | 1 << (date.Day - 1));
            a.attendance.Add(date);

            var provided = new List<object>();
            JToken row = DayRewards.First(r => (int)r["code"] == date.Day);
            int type = (int)row["type"];
            bool subscribed = a.IsSubscribed(UserAccount.Super, date) || a.IsSubscribed(UserAccount.Special, date);
            int times = (type == Double || type == DoubleForSubscribe && subscribed) ? 2 : 1;
            Give(a, provided, "attendanceReward", (int)row["headerIconType"], (int)row["headerIcon"], (int)row["headerQuantity"] * times, row["item"]);
            foreach (JToken streak in StreakRewards)
            {
                int consecutive = (int)streak["consecutive"];
                JToken item = streak["item"];
                if (before < consecutive && consecutive <= after)
                    Give(a, provided, "attendanceConsecutiveReward", (int)item["iconType"], (int)item["icon"], (int)item["quantity"], null);
            }
            return provided;
        }

        /// <summary>
        /// A GIFT_BOX or BIRTH_DAY reward gives `quantity` times its items; any other is one item.
        /// </summary>
        static void Give(UserAccount a, List<object> provided, string tag, int iconType, int icon, int quantity, JToken items)
        {
            if (iconType == GiftBox || iconType == BirthDay)
            {
                foreach (JToken item in items)
                    Give(a, provided, tag, (int)item["iconType"], (int)item["icon"], (int)item["quantity"] * quantity, null);
            }
            else
            {
                provided.Add(Rewards.Give(a, iconType, icon, quantity, tag));
            }
        }

        // The attended days of the date's month, bit day - 1.
        static int Days(UserAccount a, DateTime date)
        {
            int days = 0;
            foreach (DateTime d in a.attendance)
            {
                if (d.Year == date.Year && d.Month == date.Month)
                    days |= 1 << (d.Day - 1);
            }
            return days;
        }

        // The longest run of attended days.
        static int Streak(int days)
        {
            int best = 0, run = 0;
            for (int i = 0; i < 31; i++)
            {
                run = (days & 1 << i) != 0 ? run + 1 : 0;
                best = Math.Max(best, run);
            }
            return best;
        }
    }
}
