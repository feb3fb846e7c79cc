using System;
using System.Collections.Generic;

namespace com.quaretra.superstar.app.control.based
{
    /// <summary>
    /// Process-wide event bus. Handlers are registered per event id and called with the id and
    /// the payload passed to NotifyObservers.
    /// </summary>
    public static class ObserverMap
    {
        /// <summary>
        /// Ranking refresh events. They sit outside the Define.VIEW_EVENT numbers (101..701) and
        /// the ObserverKey numbers.
        /// </summary>
        public enum EVENT_UPDATE
        {
            USER_RANK,
            USER_RANK_LEAGUE,
        }

        private static readonly Dictionary<int, List<Action<int, object>>> Handlers = new Dictionary<int, List<Action<int, object>>>();

        public static void Regist(int evt, Action<int, object> handler)
        {
            List<Action<int, object>> list;
            if (!Handlers.TryGetValue(evt, out list))
            {
                list = new List<Action<int, object>>();
                Handlers.Add(evt, list);
            }
            list.Add(handler);
        }

        public static void Unregist(int evt, Action<int, object> handler)
        {
            List<Action<int, object>> list;
            if (Handlers.TryGetValue(evt, out list))
            {
                list.Remove(handler);
            }
        }

        public static void NotifyObservers(int evt, object action = null)
        {
            List<Action<int, object>> list;
            if (Handlers.TryGetValue(evt, out list))
            {
                // A copy, so a handler may register or unregister while being called.
                foreach (var handler in list.ToArray())
                {
                    handler(evt, action);
                }
            }
        }
    }
}
