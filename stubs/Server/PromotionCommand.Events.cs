// Stand-in game server: the promotion events of Data/events.json and an account's progress in them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public static partial class PromotionCommand
    {
        /// <summary>
        /// An event of a language and a channel; its times are the server's local time.
        /// </summary>
        public class Event
        {
            public int index;
            public short language;
            public int channel;
            public string titleDesc;
            public DateTime startTime;
            public DateTime endTime;
            /// <summary>
            /// Format of the progress text; {0} is the value.
            /// </summary>
            public string targetText;
            /// <summary>
            /// A daily event counts afresh each day.
            /// </summary>
            public bool isDaily;
            /// <summary>
            /// What the value counts: "missions" (daily missions whose reward is taken today) or
            /// "level" (the account's level).
            /// </summary>
            public string counts;
            public List<Step> steps;
        }

        /// <summary>
        /// A step: the value that reaches it and its reward, (iconType, icon, quantity) as in the
        /// game's tables. No command of the game takes a step's reward, so none is taken.
        /// </summary>
        public class Step
        {
            public string description;
            public int target;
            public int iconType;
            public int icon;
            public int quantity;
        }

        internal static readonly List<Event> Events = GameServer.ReadData<List<Event>>("events");

        /// <summary>
        /// The events of the language and the channel with the account's value in each; a daily
        /// event refreshes at the next midnight.
        /// </summary>
        public static object getStatus(Request request)
        {
            var a = request.Account;
            short language = request.Param<short>("languageCode");
            int channel = request.Param<int>("channelId");
            DateTime now = request.Server.Now;
            return Events.Where(e => e.language == language && e.channel == channel).Select(e => new
            {
                e.index,
                e.titleDesc,
                startTime = GameServer.Ms(e.startTime),
                endTime = GameServer.Ms(e.endTime),
                e.targetText,
                e.isDaily,
                value = e.counts == "level" ? a.level : Missions.Today(a, now).Count(m => m.isTakeReward),
                refreshTime = e.isDaily ? GameServer.Ms(now.Date.AddDays(1)) : 0,
                e.steps,
            }).ToList();
        }
    }
}
