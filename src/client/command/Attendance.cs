using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.model.account;

namespace com.quaretra.superstar.client.command
{
    /// <summary>
    /// Attendance requests. Each sends one request and calls back with its handler and answer.
    /// </summary>
    public static class Attendance
    {
        /// <summary>
        /// Streak count, replenish items and the claimed days of the month.
        /// </summary>
        public static Client.NetworkHandler getAttendanceInfo(Action<Client.NetworkHandler, AttendanceInfo> callback, int month, int day)
        {
            return Client.instance.send("Attendance/getAttendanceInfo", new { month, day }, handle => callback(handle, handle.result<AttendanceInfo>()));
        }

        /// <summary>
        /// Checks in today; answers today's reward ("attendanceReward") and any streak reward
        /// ("attendanceConsecutiveReward").
        /// </summary>
        public static Client.NetworkHandler checkAttendance(Action<Client.NetworkHandler, List<RecentProvide>> callback, int month, int day)
        {
            return Client.instance.send("Attendance/checkAttendance", new { month, day }, handle => callback(handle, handle.result<List<RecentProvide>>()));
        }

        /// <summary>
        /// Checks in a missed day, paid with a replenish item or diamonds; answers as
        /// checkAttendance.
        /// </summary>
        public static Client.NetworkHandler requestReplenishment(Action<Client.NetworkHandler, List<RecentProvide>> callback, string clientVersion, string channelID, int channel, int month, int day, int selectedDay)
        {
            return Client.instance.send("Attendance/requestReplenishment", new { clientVersion, channelID, channel, month, day, selectedDay }, handle => callback(handle, handle.result<List<RecentProvide>>()));
        }
    }
}
