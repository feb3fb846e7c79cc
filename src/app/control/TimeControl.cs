using System;
using com.quaretra.superstar.client;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// The server-synchronised clock. Open asks the server for its time, which also tells
    /// whether the server answers at all.
    /// </summary>
    public static class TimeControl
    {
        public static bool IsOpened { get; private set; }

        public static void Open(Action<Client.NetworkHandler> callback)
        {
            throw new NotImplementedException();
        }

        public static void Refresh(Action<Client.NetworkHandler> callback, bool useIndicator)
        {
            throw new NotImplementedException();
        }

        public static void Close()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Server time now.
        /// </summary>
        public static DateTime CurrentTime
        {
            get { throw new NotImplementedException(); }
        }

        public static long CurrentTimeMs
        {
            get { throw new NotImplementedException(); }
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
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Server time advanced by the real time since the last sync.
        /// </summary>
        public static DateTime RealTime
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Server time advanced by the system clock since the last sync; it drifts from RealTime
        /// when the device clock is changed.
        /// </summary>
        public static DateTime RealTimeBySystem
        {
            get { throw new NotImplementedException(); }
        }

        public static long RealTimeMs
        {
            get { throw new NotImplementedException(); }
        }
    }
}
