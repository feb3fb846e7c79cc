using System;
using UnityEngine;
using com.quaretra.superstar.client;
using com.quaretra.superstar.client.command;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// The server-synchronised clock. Open asks the server for its time, which also tells
    /// whether the server answers at all.
    /// </summary>
    public static class TimeControl
    {
        public static bool IsOpened { get; private set; }

        // Server time of the last sync, and the real time and system time it was taken at. Until
        // a sync the system time stands in for the server's.
        static long syncMs = DateTime.UtcNow.DateTimeToUnixTimeMs();
        static float syncRealtime = Time.realtimeSinceStartup;
        static DateTime syncSystem = DateTime.UtcNow;

        static void Sync(long serverMs)
        {
            syncMs = serverMs;
            syncRealtime = Time.realtimeSinceStartup;
            syncSystem = DateTime.UtcNow;
        }

        public static void Open(Action<Client.NetworkHandler> callback)
        {
            Refresh((handle) =>
            {
                IsOpened = handle.isSucceed;
                callback(handle);
            }, false);
        }

        /// <summary>
        /// Takes the server time again; useIndicator shows the loading indicator meanwhile.
        /// </summary>
        public static void Refresh(Action<Client.NetworkHandler> callback, bool useIndicator)
        {
            if (useIndicator)
                LoadingIndicator.Active();
            Game.getServerTime((handle, serverMs) =>
            {
                if (useIndicator)
                    LoadingIndicator.Complete();
                if (handle.isSucceed)
                    Sync(serverMs);
                callback(handle);
            });
        }

        public static void Close()
        {
            IsOpened = false;
            Sync(DateTime.UtcNow.DateTimeToUnixTimeMs());
        }

        /// <summary>
        /// Server time now.
        /// </summary>
        public static DateTime CurrentTime
        {
            get { return RealTime; }
        }

        public static long CurrentTimeMs
        {
            get { return RealTimeMs; }
        }

        public static int CurrentDayOfMonth
        {
            get { return CurrentTime.Day; }
        }

        /// <summary>
        /// Day number of the server time, the unit of the daily subscriber rewards.
        /// </summary>
        public static long CurrentDay
        {
            get { return (long)(CurrentTime.Date - new DateTime(1970, 1, 1)).TotalDays; }
        }

        /// <summary>
        /// Server time advanced by the real time since the last sync.
        /// </summary>
        public static DateTime RealTime
        {
            get { return RealTimeMs.MsToDateTime(); }
        }

        /// <summary>
        /// Server time advanced by the system clock since the last sync; it drifts from RealTime
        /// when the device clock is changed.
        /// </summary>
        public static DateTime RealTimeBySystem
        {
            get { return syncMs.MsToDateTime() + (DateTime.UtcNow - syncSystem); }
        }

        public static long RealTimeMs
        {
            get { return syncMs + (long)((Time.realtimeSinceStartup - syncRealtime) * 1000); }
        }
    }
}
