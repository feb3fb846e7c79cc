using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.model.account;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.command
{
    /// <summary>
    /// Store requests. Each sends one request and calls back with its handler and answer.
    /// </summary>
    public static class Store
    {
        /// <summary>
        /// Base of purchase order numbers, set from the server number.
        /// </summary>
        public static long orderBase;

        /// <summary>
        /// Purchases begun but not completed.
        /// </summary>
        public static Client.NetworkHandler getPayStatus(Action<Client.NetworkHandler, IncompleteTransactions> callback)
        {
            return Client.instance.send("Store/getPayStatus", null, handle => callback(handle, handle.result<IncompleteTransactions>()));
        }

        /// <summary>
        /// Begins an in-app purchase of a diamond product; answers the purchase object id.
        /// </summary>
        public static Client.NetworkHandler buyDiamondBegin(Action<Client.NetworkHandler, long?> callback, short code, string clientVersion, string channelID, int channel, string paymentType)
        {
            return Client.instance.send("Store/buyDiamondBegin", new { code, clientVersion, channelID, channel, paymentType }, handle => callback(handle, handle.result<long?>()));
        }

        /// <summary>
        /// Begins an in-app purchase of a rhythm point product; answers the purchase object id.
        /// </summary>
        public static Client.NetworkHandler buyRhythmPointBegin(Action<Client.NetworkHandler, long?> callback, short code, string clientVersion, string channelID, int channel, string paymentType)
        {
            return Client.instance.send("Store/buyRhythmPointBegin", new { code, clientVersion, channelID, channel, paymentType }, handle => callback(handle, handle.result<long?>()));
        }

        /// <summary>
        /// Begins an in-app purchase of a headphone product; answers the purchase object id.
        /// </summary>
        public static Client.NetworkHandler buyHeadphoneBegin(Action<Client.NetworkHandler, long?> callback, short code, string clientVersion, string channelID, int channel, string paymentType)
        {
            return Client.instance.send("Store/buyHeadphoneBegin", new { code, clientVersion, channelID, channel, paymentType }, handle => callback(handle, handle.result<long?>()));
        }

        /// <summary>
        /// Begins an in-app purchase of a subscription product; answers the purchase object id.
        /// </summary>
        public static Client.NetworkHandler buySubscribeBegin(Action<Client.NetworkHandler, long?> callback, short code, string clientVersion, string channelID, int channel, string paymentType)
        {
            return Client.instance.send("Store/buySubscribeBegin", new { code, clientVersion, channelID, channel, paymentType }, handle => callback(handle, handle.result<long?>()));
        }

        /// <summary>
        /// Begins an in-app purchase of a beginner package product; answers the purchase object id.
        /// </summary>
        public static Client.NetworkHandler buyBeginnerPackageBegin(Action<Client.NetworkHandler, long?> callback, short code, string clientVersion, string channelID, int channel, string paymentType)
        {
            return Client.instance.send("Store/buyBeginnerPackageBegin", new { code, clientVersion, channelID, channel, paymentType }, handle => callback(handle, handle.result<long?>()));
        }

        /// <summary>
        /// Begins an in-app purchase of a stage force clear; answers the purchase object id.
        /// </summary>
        public static Client.NetworkHandler buyStageForceClearBegin(Action<Client.NetworkHandler, long?> callback, short code, string clientVersion, string channelID, int channel, string paymentType, short difficulty)
        {
            return Client.instance.send("Store/buyStageForceClearBegin", new { code, clientVersion, channelID, channel, paymentType, difficulty }, handle => callback(handle, handle.result<long?>()));
        }

        /// <summary>
        /// Checks the in-app purchase of a diamond product; answers its status and the provided items.
        /// </summary>
        public static Client.NetworkHandler buyDiamondCheck(Action<Client.NetworkHandler, PurchaseStatus, List<RecentProvide>> callback, long purchaseObjectID, string orderID, string clientVersion, string channelID, int channel)
        {
            return Client.instance.send("Store/buyDiamondCheck", new { purchaseObjectID, orderID, clientVersion, channelID, channel }, handle => answerCheck(handle, callback));
        }

        /// <summary>
        /// Checks the in-app purchase of a rhythm point product; answers its status and the provided items.
        /// </summary>
        public static Client.NetworkHandler buyRhythmPointCheck(Action<Client.NetworkHandler, PurchaseStatus, List<RecentProvide>> callback, long purchaseObjectID, string orderID, string clientVersion, string channelID, int channel)
        {
            return Client.instance.send("Store/buyRhythmPointCheck", new { purchaseObjectID, orderID, clientVersion, channelID, channel }, handle => answerCheck(handle, callback));
        }

        /// <summary>
        /// Checks the in-app purchase of a headphone product; answers its status and the provided items.
        /// </summary>
        public static Client.NetworkHandler buyHeadphoneCheck(Action<Client.NetworkHandler, PurchaseStatus, List<RecentProvide>> callback, long purchaseObjectID, string orderID, string clientVersion, string channelID, int channel)
        {
            return Client.instance.send("Store/buyHeadphoneCheck", new { purchaseObjectID, orderID, clientVersion, channelID, channel }, handle => answerCheck(handle, callback));
        }

        /// <summary>
        /// Checks the in-app purchase of a subscription product; answers its status and the provided items.
        /// </summary>
        public static Client.NetworkHandler buySubscribeCheck(Action<Client.NetworkHandler, PurchaseStatus, List<RecentProvide>> callback, long purchaseObjectID, string orderID, string clientVersion, string channelID, int channel)
        {
            return Client.instance.send("Store/buySubscribeCheck", new { purchaseObjectID, orderID, clientVersion, channelID, channel }, handle => answerCheck(handle, callback));
        }

        /// <summary>
        /// Checks the in-app purchase of a beginner or super package product; answers its status and the provided items.
        /// </summary>
        public static Client.NetworkHandler buyBeginnerPackageCheck(Action<Client.NetworkHandler, PurchaseStatus, List<RecentProvide>> callback, long purchaseObjectID, string orderID, string clientVersion, string channelID, int channel)
        {
            return Client.instance.send("Store/buyBeginnerPackageCheck", new { purchaseObjectID, orderID, clientVersion, channelID, channel }, handle => answerCheck(handle, callback));
        }

        /// <summary>
        /// Calls back with the status and the items given of a check's answer; a failed check
        /// reads as FAIL with nothing given.
        /// </summary>
        internal static void answerCheck(Client.NetworkHandler handle, Action<Client.NetworkHandler, PurchaseStatus, List<RecentProvide>> callback)
        {
            PurchaseCheck check = handle.result<PurchaseCheck>();
            callback(handle, check != null ? check.status : PurchaseStatus.FAIL, check != null ? check.provides : null);
        }

        /// <summary>
        /// Buys a recommended offer with diamonds or rhythm points.
        /// </summary>
        public static Client.NetworkHandler buyRecommendItem(Action<Client.NetworkHandler, List<RecentProvide>> callback, short code, string clientVersion, string channelID, int channel)
        {
            return Client.instance.send("Store/buyRecommendItem", new { code, clientVersion, channelID, channel }, handle => callback(handle, handle.result<List<RecentProvide>>()));
        }

        /// <summary>
        /// Buys a card pack with diamonds or rhythm points.
        /// </summary>
        public static Client.NetworkHandler buyCardPack(Action<Client.NetworkHandler, List<RecentProvide>> callback, short code, string clientVersion, string channelID, int channel)
        {
            return Client.instance.send("Store/buyCardPack", new { code, clientVersion, channelID, channel }, handle => callback(handle, handle.result<List<RecentProvide>>()));
        }

        /// <summary>
        /// Buys the next card inventory expansion with diamonds.
        /// </summary>
        public static Client.NetworkHandler buyInvenExpand(Action<Client.NetworkHandler> callback, string clientVersion, string channelID, int channel)
        {
            return Client.instance.send("Store/buyInvenExpand", new { clientVersion, channelID, channel }, callback);
        }

        /// <summary>
        /// Store products the user has already bought once.
        /// </summary>
        public static Client.NetworkHandler getFirstPurchaseStatus(Action<Client.NetworkHandler, List<FirstPurchase>> callback)
        {
            return Client.instance.send("Store/getFirstPurchaseStatus", null, handle => callback(handle, handle.result<List<FirstPurchase>>()));
        }
    }
}
