// Stand-in game server: the in-app purchases. A begin makes a purchase of a product of the game's
// store tables; the store that takes the payment marks it paid (only a test plays that store);
// a check settles it: COMPLETE and the product given when paid, FAIL when not, ALREADY when given
// before. The purchases not yet settled are listed for the game to check at its next start.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class StoreCommand
    {
        // No purchase of that id and product for the account.
        const int NoPurchase = -6011;

        // The game's PurchaseStatus.
        const int Begun = 0;
        const int Failed = 1;
        const int Completed = 3;
        const int AlreadyCompleted = 4;

        // The game's ItemCategory of the in-app products.
        const int Diamond = 0;
        const int RhythmPoint = 1;
        const int Headphone = 2;
        const int BeginnerPackage = 5;
        const int Subscribe = 9;
        internal const int MusicClear = 10;

        // The store table of each product but the force clear.
        static readonly Dictionary<int, string> ProductTables = new Dictionary<int, string>
        {
            { Diamond, "DiamondStoreData" },
            { RhythmPoint, "RhythmPointStoreData" },
            { Headphone, "HeadphoneStoreData" },
            { BeginnerPackage, "BeginnerStoreData" },
            { Subscribe, "SubscribeStoreData" },
        };

        public static object buyDiamondBegin(Request request)
        {
            return Begin(request, Diamond);
        }

        public static object buyRhythmPointBegin(Request request)
        {
            return Begin(request, RhythmPoint);
        }

        public static object buyHeadphoneBegin(Request request)
        {
            return Begin(request, Headphone);
        }

        public static object buySubscribeBegin(Request request)
        {
            return Begin(request, Subscribe);
        }

        public static object buyBeginnerPackageBegin(Request request)
        {
            return Begin(request, BeginnerPackage);
        }

        /// <summary>
        /// The force clear of the channel for a song (code).
        /// </summary>
        public static object buyStageForceClearBegin(Request request)
        {
            bool isSong = Missions.FindRow("MusicControl.Data", "code", request.Param<short>("code")) != null;
            return Begin(request, MusicClear, isSong ? Missions.FindRow("ForceClearData", "targetChannel", request.Param<int>("channel")) : null);
        }

        public static object buyDiamondCheck(Request request)
        {
            return Check(request, Diamond);
        }

        public static object buyRhythmPointCheck(Request request)
        {
            return Check(request, RhythmPoint);
        }

        public static object buyHeadphoneCheck(Request request)
        {
            return Check(request, Headphone);
        }

        public static object buySubscribeCheck(Request request)
        {
            return Check(request, Subscribe);
        }

        public static object buyBeginnerPackageCheck(Request request)
        {
            return Check(request, BeginnerPackage);
        }

        /// <summary>
        /// The purchases not settled yet: the beginner packages apart from the rest.
        /// </summary>
        public static object getPayStatus(Request request)
        {
            var open = request.Account.purchases.Where(p => p.status == Begun).Select(p => new { p.objectID, p.itemCategory }).ToList();
            return new
            {
                purchaseTransaction = open.Where(p => p.itemCategory != BeginnerPackage),
                packagePurchaseTransaction = open.Where(p => p.itemCategory == BeginnerPackage),
            };
        }

        /// <summary>
        /// The codes of the beginner packages the account has not bought yet.
        /// </summary>
        internal static List<short> AvailableBeginnerProducts(UserAccount a)
        {
            return Missions.Table("BeginnerStoreData").Select(row => (short)row["code"])
                .Where(code => !a.purchases.Any(p => p.itemCategory == BeginnerPackage && p.code == code && p.status == Completed)).ToList();
        }

        /// <summary>
        /// Makes a purchase of the product code of the channel (else -6007); answers its id.
        /// </summary>
        static object Begin(Request request, int category, JObject row = null)
        {
            short code = request.Param<short>("code");
            row = row ?? Missions.FindRow(ProductTables[category], "code", code);
            if (row == null || (int)row["targetChannel"] != request.Param<int>("channel"))
                throw new ApiException(ItemUpdated);
            var a = request.Account;
            var purchase = new UserAccount.Purchase { objectID = a.purchases.Count + 1, itemCategory = category, code = code };
            a.purchases.Add(purchase);
            return purchase.objectID;
        }

        /// <summary>
        /// Settles the purchase (purchaseObjectID) of the product: a paid one completes once and
        /// gives the product; an unpaid one fails for good.
        /// </summary>
        internal static object Check(Request request, int category)
        {
            var a = request.Account;
            long id = request.Param<long>("purchaseObjectID");
            var purchase = a.purchases.FirstOrDefault(p => p.objectID == id && p.itemCategory == category);
            if (purchase == null)
                throw new ApiException(NoPurchase);
            if (purchase.status == Completed)
                return new { status = AlreadyCompleted };
            if (purchase.status == Begun && purchase.paid)
            {
                purchase.status = Completed;
                return new { status = Completed, provides = Give(a, purchase, request.Server.Now) };
            }
            purchase.status = Failed;
            return new { status = Failed };
        }

        /// <summary>
        /// The product of a paid purchase: diamonds, rhythm points or headphones with their bonus
        /// (and the product counts as bought once), the items of a beginner package, days of a
        /// subscription; a force clear gives nothing here, the play's result counts the clear.
        /// </summary>
        static List<object> Give(UserAccount a, UserAccount.Purchase purchase, DateTime now)
        {
            if (purchase.itemCategory == MusicClear)
                return new List<object>();
            var row = Missions.FindRow(ProductTables[purchase.itemCategory], "code", purchase.code);
            switch (purchase.itemCategory)
            {
                case BeginnerPackage:
                    return row["items"].Select(item => Rewards.Give(a, (int)item["iconType"], (int)item["icon"], (int)item["quantity"], "purchase")).ToList();
                case Subscribe:
                    int type = (int)row["subscribeType"];
                    var subscription = a.subscribes.FirstOrDefault(s => s.type == type);
                    if (subscription == null)
                        a.subscribes.Add(subscription = new UserAccount.Subscription { type = type });
                    subscription.expireAt = Math.Max(subscription.expireAt, GameServer.Ms(now)) + (long)TimeSpan.FromDays((int)row["quantity"]).TotalMilliseconds;
                    return new List<object> { new { tag = "purchase", item = Subscribe, quantity = (int)row["quantity"] } };
                default:
                    if (!a.firstPurchases.Any(f => f.itemCategory == purchase.itemCategory && f.storeCode == purchase.code))
                        a.firstPurchases.Add(new UserAccount.FirstPurchase { itemCategory = purchase.itemCategory, storeCode = purchase.code });
                    return new List<object> { Rewards.Give(a, 0, purchase.itemCategory, (int)row["quantity"] + (int)row["bonusQuantity"], "purchase") };
            }
        }
    }
}
