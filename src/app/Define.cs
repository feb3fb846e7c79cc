/*
 * Holds app-wide constants: device, payment and currency codes, prefab resource paths, and the
 * integer enums used as event ids. DEVICE_CURRENT and PAYMENT_CURRENT are the only mutable
 * members, and InitMarketStatus is the only code that sets them. VIEW_EVENT values are cast to int
 * and passed to ObserverMap.NotifyObservers, as NotificationControl does with Notification.
 * Nothing here loads or checks these values; callers do that.
 */
using UnityEngine;
using com.quaretra.superstar.client;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.app.control.contents;

namespace com.quaretra.superstar.app {
    public static class Define {

        /// <summary>
        /// A const, unlike the readonly strings below, is copied into each caller at compile time
        /// and can be used as a switch case label.
        /// </summary>
        public const short MUSIC_AUTOSYNC = 52;

        /// <summary>
        /// These are static readonly rather than const, so callers read the string at run time
        /// instead of having it compiled into them.
        /// </summary>
        public static readonly string DEVICE_IOS = "IOS";
        public static readonly string DEVICE_ANDROID = "ANDROID";
        public static readonly string DEVICE_ALL = "ALL";

        public static readonly string PAYMENT_APPSTORE = "APP_STORE";
        public static readonly string PAYMENT_GOOGLEPLAY = "GOOGLE_PLAY";
        public static readonly string PAYMENT_PAYPAL = "PAYPAL";

        public static readonly string MONEY_USD = "USD";
        public static readonly string MONEY_KRW = "KRW";
        public static readonly string MONEY_3RD = "3RD";

        /// <summary>
        /// Both are null until InitMarketStatus runs, and nothing outside this class can assign
        /// them.
        /// </summary>
        public static string DEVICE_CURRENT { get; private set; }
        public static string PAYMENT_CURRENT { get; private set; }

        /// <summary>
        /// Sets the same pair, Android and Google Play, on every call regardless of the running
        /// platform, so calling it again only rewrites the same values.
        /// </summary>
        public static void InitMarketStatus()
        {
            DEVICE_CURRENT = DEVICE_ANDROID;
            PAYMENT_CURRENT = PAYMENT_GOOGLEPLAY;
        }

        /// <summary>
        /// The prefab paths use forward slashes and no file extension, the form Unity's
        /// Resources.Load takes.
        /// </summary>
        public static readonly string ProfilePath = "Prefabs/Common/Profile";
        public static readonly string SmallCardObjectPath = "Prefabs/Card/SmallCardObject";
        public static readonly string LargeCardObjectPath = "Prefabs/Card/LargeCardObject";
        public static readonly string NormalCardPackObjectPath = "Prefabs/CardPack/cardpack_normal";
        public static readonly string PremiumCardPackObjectPath = "Prefabs/CardPack/cardpack_premium";
        public static readonly string GroupObjectPath = "Prefabs/Scene_Inventory/group_object";
        public static readonly string MaterialObjectPath = "Prefabs/Scene_Inventory/material_object";
        public static readonly string CardInfoAbilityPath = "Prefabs/Common/card_info_ability";
        public static readonly string CardInfoThemePath = "Prefabs/Common/card_info_theme";
        public static readonly string MusicObjectPath = "Prefabs/Common/music_object";
        public static readonly string SelectMusicObjectPath = "Prefabs/Scene_SelectMusic/select_music_object";
        public static readonly string SelectMusicHeaderPath = "Prefabs/Scene_SelectMusic/select_music_header";
        public static readonly string SelectMusicRewardPath = "Prefabs/Scene_SelectMusic/select_music_reward";
        public static readonly string ResultObjectPath = "Prefabs/Scene_Result/result_object";
        public static readonly string ResultMusicObjectPath = "Prefabs/Scene_Result/result_music_object";
        public static readonly string ParticleWhitePath = "Prefabs/Effect/particle_white";
        public static readonly string ParticleYellowPath = "Prefabs/Effect/particle_yellow";
        public static readonly string ShopRecommendItemPath = "Prefabs/Popup_Shop/recommend_item";
        public static readonly string ShopCashItemPath = "Prefabs/Popup_Shop/cash_item";
        public static readonly string ShopGoldItemPath = "Prefabs/Popup_Shop/gold_item";
        public static readonly string ShopTicketItemPath = "Prefabs/Popup_Shop/ticket_item";
        public static readonly string ShopCardpackItemPath = "Prefabs/Popup_Shop/cardpack_item";
        public static readonly string ShopInvenExpandItemPath = "Prefabs/Popup_Shop/inven_expand_item";
        public static readonly string ShopMonthlyFreeItemPath = "Prefabs/Popup_Shop/monthly_free_item";
        public static readonly string ShopPackageItemPath = "Prefabs/Popup_Shop/package_item";
        public static readonly string FandomMemberObjectPath = "Prefabs/Common/fandom_member_object";
        public static readonly string FandomJoinObjectPath = "Prefabs/Common/fandom_join_member_object";
        public static readonly string FandomChangeMasterObjectPath = "Prefabs/Common/fandom_change_master_object";
        /// <summary>
        /// EventMenuObject, EventStepObject and DailyMissionObject are path strings even though
        /// they lack the Path suffix used by the others.
        /// </summary>
        public static readonly string EventMenuObject = "Prefabs/Scene_Event/event_menu_object";
        public static readonly string EventStepObject = "Prefabs/Scene_Event/event_step_object";

        public static readonly string RankingObjectPath = "Prefabs/Common/ranking_object";

        public static readonly string DailyMissionObject = "Prefabs/Popup_Daily_Mission/DailyMissionObject";

        /// <summary>
        /// UserInfo starts at 1, so a default (zero) CAPABILITY matches no named member.
        /// </summary>
        public enum CAPABILITY {

            UserInfo = 1,
        }

        /// <summary>
        /// EVENT values start at 10001, above every VIEW_EVENT value (101 to 701), so the two enums
        /// stay distinct when both are cast to int.
        /// </summary>
        public enum EVENT {

            Back = 10001,
            AppSuspend = 10002,
            AppResume = 10003,
        }

        /// <summary>
        /// Values are grouped by hundreds: 1xx card inventory, 2xx user profile and currencies, 3xx
        /// purchases, 4xx subscription, 5xx event counters, 6xx play and card results, 7xx
        /// notifications.
        /// </summary>
        public enum VIEW_EVENT {

            CardEquip = 101,
            CardUnequip = 102,
            CardGet = 103,
            CardSell = 104,
            CardCount = 105,
            CardMaxCount = 106,

            User = 201,
            Diamond = 202,
            RhythmPoint = 203,
            SpecialGem = 204,
            Headphone = 205,
            HeadphoneTime = 206,
            CardInvenExpand = 207,
            Exp = 208,
            Level = 209,
            CollectStars = 210,
            NicknameChanger = 211,
            Nickname = 212,
            ProfileImage = 213,
            Language = 214,
            Mark = 215,
            TutorialStep = 216,
            TutorialComplete = 217,
            Emblem = 218,
            League = 219,

            BuyMusic = 301,
            BuyUnlock = 302,

            Subscribe = 401,
            SubscribeExpired = 402,

            EventPurchaseDiamond = 501,
            EventPurchaseRhythmPoint = 502,
            EventConsumeDiamond = 503,
            EventConsumeRhythmPoint = 504,
            EventPlayCount = 505,

            MusicClear = 601,
            MusicEasyClear = 602,
            MusicNormalClear = 603,
            MusicHardClear = 604,
            TakeScore = 605,
            GetCardInNormal = 606,
            GetCardInPremium = 607,

            /// <summary>
            /// These entries continue the 6xx block straight after 607, so the next free value in
            /// it is 623.
            /// </summary>
            TryCardIntensify = 608,
            GetCardS = 609,
            GetCardA = 610,
            GetCardB = 611,
            GetCardC = 612,
            AchieveDailyLeagueRank = 613,
            GetFandomPoint = 614,
            FandomDonateDiamond = 615,
            FandomCheerFlower = 616,
            FandomCheerLetter = 617,
            FandomCheerHeart = 618,
            TryCardUpgrade = 619,
            BuyItem = 620,
            FandomCheer = 621,
            DailyLeagueScore = 622,
            /// <summary>
            /// NotificationControl raises this id each time a message is added to either of its
            /// queues.
            /// </summary>
            Notification = 701,
        }
    }
}
