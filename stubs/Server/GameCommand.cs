// Stand-in game server: the Game commands.
using System;

namespace Server
{
    public static partial class GameCommand
    {
        /// <summary>
        /// Server time in Unix milliseconds; the client's status probe, so it needs no session.
        /// </summary>
        public static object getServerTime(Request request)
        {
            return new DateTimeOffset(request.Server.Now).ToUnixTimeMilliseconds();
        }
    }
}
