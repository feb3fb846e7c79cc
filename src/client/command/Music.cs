using System;
using com.quaretra.superstar.client.model.account;

namespace com.quaretra.superstar.client.command
{
    /// <summary>
    /// Music requests. Each sends one request and calls back with its handler and answer.
    /// </summary>
    public static class Music
    {
        /// <summary>
        /// The player's records and the songs still locked for the player.
        /// </summary>
        public static Client.NetworkHandler getMusicList(Action<Client.NetworkHandler, MusicList> callback)
        {
            return Client.instance.send("Music/getMusicList", null, handle => callback(handle, handle.result<MusicList>()));
        }

        /// <summary>
        /// The first of the music's ranking over every player; null when nobody has a record.
        /// </summary>
        public static Client.NetworkHandler getWorldRanker(Action<Client.NetworkHandler, MusicRanker> callback, short musicCode)
        {
            return Client.instance.send("Music/getWorldRanker", new { musicCode }, handle => callback(handle, handle.result<MusicRanker>()));
        }
    }
}
