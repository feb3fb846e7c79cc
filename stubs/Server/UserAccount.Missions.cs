// Stand-in game server: the daily missions and the subscriptions of an account.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public partial class UserAccount
    {
        /// <summary>
        /// The missions of the day they were made on; Missions.Today makes them afresh.
        /// </summary>
        public List<Missions.Status> missions = new List<Missions.Status>();

        public List<Subscription> subscribes = new List<Subscription>();

        // The game's SubscribeType.
        public const int Super = 0;
        public const int Special = 1;

        /// <summary>
        /// Whether a subscription of the type runs at the server's time now.
        /// </summary>
        public bool IsSubscribed(int type, DateTime now)
        {
            long ms = GameServer.Ms(now);
            return subscribes.Any(s => s.type == type && ms < s.expireAt);
        }

        /// <summary>
        /// A subscription bought: type 0 SUPER, 1 SPECIAL (the game's SubscribeType); expireAt in
        /// Unix ms; rewardDay the day number (days since 1970) of the last daily reward taken.
        /// </summary>
        public class Subscription
        {
            public int type;
            public long expireAt;
            public long rewardDay;
        }
    }
}
