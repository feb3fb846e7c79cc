using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.model.account;

namespace com.quaretra.superstar.client.command
{
    /// <summary>
    /// Post box requests. Each sends one request and calls back with its handler and answer.
    /// </summary>
    public static class Message
    {
        /// <summary>
        /// The messages not received yet.
        /// </summary>
        public static Client.NetworkHandler getList(Action<Client.NetworkHandler, List<MessageInfo>> callback)
        {
            return Client.instance.send("Message/getList", null, handle => callback(handle, handle.result<List<MessageInfo>>()));
        }

        /// <summary>
        /// Receives a message; answers its item ("message").
        /// </summary>
        public static Client.NetworkHandler receive(Action<Client.NetworkHandler, List<RecentProvide>> callback, long objectID)
        {
            return Client.instance.send("Message/receive", new { objectID }, handle => callback(handle, handle.result<List<RecentProvide>>()));
        }
    }
}
