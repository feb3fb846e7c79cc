using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.model.account;

namespace com.quaretra.superstar.client.command
{
    /// <summary>
    /// Fandom requests. Each sends one request and calls back with its handler and answer.
    /// </summary>
    public static class Fandom
    {
        /// <summary>
        /// The player's membership; fandomId 0 when the player is in no fandom.
        /// </summary>
        public static Client.NetworkHandler getMyFandom(Action<Client.NetworkHandler, FandomMember> callback)
        {
            return Client.instance.send("Fandom/getMyFandom", null, handle => callback(handle, handle.result<FandomMember>()));
        }

        /// <summary>
        /// One fandom with its members.
        /// </summary>
        public static Client.NetworkHandler getInformation(Action<Client.NetworkHandler, FandomData> callback, long fandomId)
        {
            return Client.instance.send("Fandom/getInformation", new { fandomId }, handle => callback(handle, handle.result<FandomData>()));
        }

        /// <summary>
        /// The fandoms that the player has asked to join and that have not answered yet.
        /// </summary>
        public static Client.NetworkHandler getMyJoinQueueList(Action<Client.NetworkHandler, List<long>> callback)
        {
            return Client.instance.send("Fandom/getMyJoinQueueList", null, handle => callback(handle, handle.result<List<long>>()));
        }

        /// <summary>
        /// The fandoms of an artist group.
        /// </summary>
        public static Client.NetworkHandler getList(Action<Client.NetworkHandler, List<FandomData>> callback, short groupId)
        {
            return Client.instance.send("Fandom/getList", new { groupId }, handle => callback(handle, handle.result<List<FandomData>>()));
        }

        /// <summary>
        /// Asks to join a fandom; answers the membership, fandomId 0 while the request waits for
        /// the fandom's master.
        /// </summary>
        public static Client.NetworkHandler join(Action<Client.NetworkHandler, FandomMember> callback, long fandomId)
        {
            return Client.instance.send("Fandom/join", new { fandomId }, handle => callback(handle, handle.result<FandomMember>()));
        }

        /// <summary>
        /// Makes a fandom of the group with the player as its master; answers the membership.
        /// </summary>
        public static Client.NetworkHandler create(Action<Client.NetworkHandler, FandomMember> callback, short groupId, string name)
        {
            return Client.instance.send("Fandom/create", new { groupId, name }, handle => callback(handle, handle.result<FandomMember>()));
        }
    }
}
