// Stand-in game server: the Store commands paid with the wallet (recommended offers, card packs,
// card slots) and the first-purchase status, by the prices and contents of the game's store tables.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class StoreCommand
    {
        const int NotEnoughDiamond = -6001;
        const int NotEnoughRhythmPoint = -6004;
        const int ItemUpdated = -6007;
        // The cards or the card slots would go past their limit.
        const int InventoryLimit = -6008;

        /// <summary>
        /// Buys a recommended offer of the channel that is shown now and unlocked at the account's
        /// level (else -6007): paymentType 1 and 2 in diamonds, 3 and 4 in rhythm points. Answers
        /// the items given.
        /// </summary>
        public static object buyRecommendItem(Request request)
        {
            var a = request.Account;
            var row = Missions.FindRow("RecommendStoreData", "code", request.Param<short>("code"));
            DateTime now = request.Server.Now;
            if (row == null || (int)row["targetChannel"] != request.Param<int>("channel")
                || row["startAt"] != null && (now < (DateTime)row["startAt"] || (DateTime)row["endAt"] <= now)
                || row["unlockLevel"].Type != JTokenType.Null && a.level < (int)row["unlockLevel"])
                throw new ApiException(ItemUpdated);
            int paymentType = (int)row["paymentType"];
            Pay(a, paymentType <= 2, (int)row["price"]);
            var provided = row["items"].Select(item => Rewards.Give(a, (int)item["iconType"], (int)item["icon"], (int)item["quantity"], "recommendItem")).ToList();
            Announce(request, provided);
            return provided;
        }

        /// <summary>
        /// Buys a card pack of the channel: premium packs in diamonds, normal ones in rhythm
        /// points. The pack and its bonus cards come as two items.
        /// </summary>
        public static object buyCardPack(Request request)
        {
            var a = request.Account;
            var row = Missions.FindRow("CardStoreData", "code", request.Param<short>("code"));
            if (row == null || (int)row["targetChannel"] != request.Param<int>("channel"))
                throw new ApiException(ItemUpdated);
            int quantity = (int)row["quantity"];
            int bonusQuantity = (int)row["bonusQuantity"];
            if (a.cardInvenMaxCount < a.cards.Count + quantity + bonusQuantity)
                throw new ApiException(InventoryLimit);
            int category = (int)row["paymentType"];
            Pay(a, category == CardPackPremium, (int)row["price"]);
            var provided = new List<object> { Rewards.Give(a, CardPackIcon, category, quantity, "cardPack") };
            if (0 < bonusQuantity)
                provided.Add(Rewards.Give(a, CardPackIcon, category, bonusQuantity, "cardPack"));
            // A pack bought, whatever its cards.
            if (category == CardPackNormal)
                Missions.Count(a, Missions.Type.BUY_CARD_NORMAL, 1);
            Announce(request, provided);
            return provided;
        }

        /// <summary>
        /// Buys the next step of the card slots, the row of the slots added so far, in diamonds.
        /// </summary>
        public static object buyInvenExpand(Request request)
        {
            var a = request.Account;
            var row = Missions.FindRow("CardInvenExpandStoreData", "code", a.cardInvenExpandCount);
            int slots = row == null ? 0 : (int)row["quantity"] + (int)row["bonusQuantity"];
            if (row == null || MaxCardInvenCount(a) < a.cardInvenMaxCount + slots)
                throw new ApiException(InventoryLimit);
            Pay(a, true, (int)row["price"]);
            a.cardInvenExpandCount += slots;
            a.cardInvenMaxCount += slots;
            return null;
        }

        /// <summary>
        /// The in-app products the account has bought before.
        /// </summary>
        public static object getFirstPurchaseStatus(Request request)
        {
            return request.Account.firstPurchases;
        }

        /// <summary>
        /// The most cards the account can come to hold: its slots without the ones added, and
        /// every step of the slot table.
        /// </summary>
        internal static int MaxCardInvenCount(UserAccount a)
        {
            return a.cardInvenMaxCount - a.cardInvenExpandCount + Missions.Table("CardInvenExpandStoreData").Sum(row => (int)row["quantity"] + (int)row["bonusQuantity"]);
        }

        // The game's ItemCategory of the card packs and IconType of a card pack.
        const int CardPackNormal = 3;
        const int CardPackPremium = 4;
        const int CardPackIcon = 2;

        internal static void Pay(UserAccount a, bool inDiamonds, int price)
        {
            if (inDiamonds)
            {
                if (a.diamond < price)
                    throw new ApiException(NotEnoughDiamond);
                a.diamond -= price;
            }
            else
            {
                if (a.rhythmPoint < price)
                    throw new ApiException(NotEnoughRhythmPoint);
                a.rhythmPoint -= price;
                Missions.Count(a, Missions.Type.CONSUME_RHYTHM_POINT, price);
            }
        }

        // The ticker tells every player of the good cards bought (Notices.Acquire picks the grades).
        static void Announce(Request request, List<object> provided)
        {
            foreach (var item in provided.Select(JObject.FromObject))
            {
                if (item["context"].Type == JTokenType.Array)
                {
                    foreach (var card in item["context"])
                        request.Server.Notices.Acquire(request.Account, (int)card["code"]);
                }
            }
        }
    }
}
