// Stand-in game server: the Message commands (the post box).
using System;
using System.Linq;

namespace Server
{
    public static class MessageCommand
    {
        /// <summary>
        /// A message is kept this long from when it is first listed.
        /// </summary>
        static readonly TimeSpan KeepTime = TimeSpan.FromDays(30);

        const int NotExistMessage = -7001;

        static long lastObjectID;

        /// <summary>
        /// The messages not received and not expired.
        /// </summary>
        public static object getList(Request request)
        {
            var a = request.Account;
            long now = GameServer.Ms(request.Server.Now);
            foreach (var m in a.messages.Where(m => m.objectID == 0))
            {
                m.objectID = ++lastObjectID;
                m.expireAt = now + (long)KeepTime.TotalMilliseconds;
            }
            return a.messages.Where(m => now < m.expireAt).ToList();
        }

        /// <summary>
        /// Gives the item of the message (objectID) and removes the message.
        /// </summary>
        public static object receive(Request request)
        {
            var a = request.Account;
            long now = GameServer.Ms(request.Server.Now);
            var m = a.messages.FirstOrDefault(x => x.objectID == request.Param<long>("objectID") && now < x.expireAt);
            if (m == null)
                throw new ApiException(NotExistMessage);
            a.messages.Remove(m);
            return new[] { Rewards.Give(a, 0, m.item, m.quantity, "message") };
        }
    }
}
