// Stand-in game server: the Game commands.
namespace Server
{
    public static partial class GameCommand
    {
        /// <summary>
        /// Server time in Unix milliseconds; the client's status probe, so it needs no session.
        /// </summary>
        public static object getServerTime(Request request)
        {
            return GameServer.Ms(request.Server.Now);
        }
    }
}
