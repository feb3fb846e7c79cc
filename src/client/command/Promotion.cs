using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.model.account;

namespace com.quaretra.superstar.client.command
{
    /// <summary>
    /// Promotion requests. Each sends one request and calls back with its handler and answer.
    /// </summary>
    public static class Promotion
    {
        /// <summary>
        /// Uses a coupon; answers what it gives ("coupon").
        /// </summary>
        public static Client.NetworkHandler useCoupon(Action<Client.NetworkHandler, List<RecentProvide>> callback, string code)
        {
            return Client.instance.send("Promotion/useCoupon", new { code }, handle => callback(handle, handle.result<List<RecentProvide>>()));
        }

        /// <summary>
        /// The promotion events of the language and the channel, with the player's progress.
        /// </summary>
        public static Client.NetworkHandler getStatus(Action<Client.NetworkHandler, List<PromotionEvent>> callback, short languageCode, int channelId)
        {
            return Client.instance.send("Promotion/getStatus", new { languageCode, channelId }, handle => callback(handle, handle.result<List<PromotionEvent>>()));
        }
    }
}
