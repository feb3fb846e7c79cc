/*
 * Collects granted rewards into per-tag totals, then shows them to the player one popup at a time
 * and credits each amount when its popup closes. Open() creates two shared static collections:
 * ProvideList holds one Provide accumulator per tag, with "all" for untagged rewards, and ViewList
 * is a queue of popup entries. AddRewards, AddReward and AddParams fill them, and Open(callback,
 * tag) starts the display. OpenPopup hands the head of ViewList to OpenCard, OpenCash, OpenGold,
 * OpenTicket or OpenNicknameChanger, and each of these removes the head when its step is done and
 * calls OpenPopup again, so the queue drains through nested popup callbacks. When the queue is
 * empty, or no totals exist for the tag, the stored callback runs.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client;
using com.quaretra.superstar.client.model.account;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control.contents {
    /// <summary>
    /// All members are static, so there is one shared set of totals, queue and callback; the nested
    /// types carry the data between the add step and the display step.
    /// </summary>
    public class ProvideControl {

        /// <summary>
        /// Read-only wrapper over a RecentProvide. Every property reads straight through to the
        /// wrapped object, so a null account makes each getter throw a NullReferenceException.
        /// </summary>
        public class Data {
            private RecentProvide Account;

            public Data(RecentProvide account) {
                Account = account;
            }

            public string Tag {
                get{
                    return Account.tag;
                }
            }

            public ItemCategory ItemType {
                get {
                    return Account.item;
                }
            }

            public int Quantity {
                get {
                    return Account.quantity;
                }
            }

            public JArray Context {
                get {
                    return Account.context;
                }
            }

            /// <summary>
            /// Returns null rather than an empty list when there is no context, so callers must
            /// check for null. Otherwise Json.NET converts the JSON array element by element into
            /// Card objects.
            /// </summary>
            public List<Card> ToCard() {
                if(Context == null || Context.Count == 0) {
                    return null;
                }

                return Context.ToObject<List<Card>>();
            }

            /// <summary>
            /// Serializes the wrapper's public properties (Tag, ItemType, Quantity, Context) as
            /// indented JSON. ToCard is a method and is not included.
            /// </summary>
            public override string ToString() {
                return JsonConvert.SerializeObject(this, Formatting.Indented).ToString();
            }
        }

        /// <summary>
        /// One group of granted cards waiting to be shown. PackSpriteIndex is 0 or above for a pack
        /// shown on its own and -1 for cards merged into one of the sheet lists; the value is
        /// passed to the card popup unchanged.
        /// </summary>
        public class CardRaw {
            public CardRaw() {}

            public InventoryControl.CardItem[] CardItems {
                get;
                set;
            }

            public ItemCategory ItemType {
                get;
                set;
            }

            public int PackSpriteIndex {
                get;
                set;
            }
        }

        /// <summary>
        /// Running totals of everything granted under one tag. The constructor gives every list an
        /// empty instance and every counter zero, so the Add methods can call AddLast and +=
        /// without null checks. The card lists are linked lists because the display walks them node
        /// by node through Next.
        /// </summary>
        public class Provide {

            public Provide() {
                CardPack           = new LinkedList<CardRaw>();
                NormalCardSheet    = new LinkedList<CardRaw>();
                PremiumCardSheet   = new LinkedList<CardRaw>();
                SuperCardSheet     = new LinkedList<CardRaw>();
                SpecialCardSheet   = new LinkedList<CardRaw>();
                CardInventoryExpand = 0;
                Cash                = 0;
                Gold                = 0;
                LevelBonusGold      = 0;
                SubscribeBonusGold  = 0;
                SpecialGem          = 0;
                Ticket              = 0;
                NicknameChanger     = 0;
            }

            /// <summary>
            /// Each entry here gets its own popup, in the order the entries were added.
            /// </summary>
            public LinkedList<CardRaw> CardPack {
                get;
                set;
            }

            /// <summary>
            /// ExtractCardSheet keeps each sheet list at one node by appending new cards into the
            /// first node's array instead of adding nodes, so a whole sheet is shown in a single
            /// popup.
            /// </summary>
            public LinkedList<CardRaw> NormalCardSheet {
                get;
                set;
            }

            public LinkedList<CardRaw> PremiumCardSheet {
                get;
                set;
            }

            public LinkedList<CardRaw> SuperCardSheet {
                get;
                set;
            }

            public LinkedList<CardRaw> SpecialCardSheet {
                get;
                set;
            }

            public int CardInventoryExpand {
                get;
                set;
            }

            public int Cash {
                get;
                set;
            }

            public int Gold {
                get;
                set;
            }

            /// <summary>
            /// Bonus gold is kept apart from Gold so that OpenGold can show which bonuses apply. It
            /// is credited together with Gold when the gold popup closes.
            /// </summary>
            public int LevelBonusGold {
                get;
                set;
            }

            public int SubscribeBonusGold {
                get;
                set;
            }

            public int SpecialGem {
                get;
                set;
            }

            public int Ticket {
                get;
                set;
            }

            public int NicknameChanger {
                get;
                set;
            }
        }

        private const string CLASSNAME = "ProvideControl";

        /// <summary>
        /// Runs when the queue is exhausted or when nothing is stored for the tag. There is one
        /// static slot, so each Open(callback, tag) call replaces the previous callback.
        /// </summary>
        private static System.Action Callback        = null;

        /// <summary>
        /// Guards Clear and Close so they do nothing before Open. The Add and Find methods do not
        /// check this flag and need ProvideList and ViewList to be non-null, so Open() must come
        /// first.
        /// </summary>
        public static bool IsOpened {
            get;
            private set;
        }

        /// <summary>
        /// Close runs first, so reopening drops the old collections and starts from empty ones
        /// instead of merging with earlier totals.
        /// </summary>
        public static void Open() {
            Close();

            IsOpened = true;

            ProvideList = new Dictionary<string, Provide>();
            ViewList = new LinkedList<Params>();
        }

        /// <summary>
        /// Empties the collections but keeps the instances, unlike Close, which sets them to null.
        /// Later Add calls keep working after a Clear.
        /// </summary>
        public static void Clear() {
            if(IsOpened) {
                ProvideList.Clear();
                ViewList.Clear();
            }
        }

        public static void Close() {
            if(IsOpened) {
                IsOpened = false;

                ProvideList = null;
                ViewList = null;
            }
        }

        /// <summary>
        /// Wraps each RecentProvide in a Data, keeping the order. A null list gives null and an
        /// empty list gives an empty list.
        /// </summary>
        public static List<Data> CreateList(List<RecentProvide> list) {
            if(list != null) {
                List<Data> pl = new List<Data>();

                foreach(RecentProvide provide in list) {
                    pl.Add(new Data(provide));
                }

                return pl;
            }

            return null;
        }

        /// <summary>
        /// Keyed by tag. An empty tag is stored under "all", so untagged rewards and an untagged
        /// OpenPopup meet in the same entry.
        /// </summary>
        public static Dictionary<string, Provide> ProvideList {
            get;
            private set;
        }

        /// <summary>
        /// Returns null when the tag has no entry. Callers turn an empty tag into "all" first,
        /// which matters because Dictionary throws ArgumentNullException on a null key.
        /// </summary>
        public static Provide FindProvide(string tag) {
            Provide provide;
            if(ProvideList.TryGetValue(tag, out provide)) {
                return provide;
            }

            return null;
        }

        /// <summary>
        /// Merges raw's cards into the first node of list. On an empty list, raw itself becomes
        /// that node, cl starts empty, and the node's array is rebuilt from raw's own items.
        /// Otherwise the first node's array becomes its old items followed by raw's, and raw is not
        /// kept. Example: the first node holds 3 cards and raw holds 2, so afterwards the node
        /// holds 5 and the list still has one node.
        /// </summary>
        private static void ExtractCardSheet(LinkedList<CardRaw> list, CardRaw raw) {
            LinkedListNode<CardRaw> node = list.First;
            List<InventoryControl.CardItem> cl = new List<InventoryControl.CardItem>();
            if(node != null) {
                cl.AddRange(node.Value.CardItems);
            } else {
                list.AddFirst(raw);
            }
            cl.AddRange(raw.CardItems);
            list.First.Value.CardItems = cl.ToArray();
        }

        /// <summary>
        /// Gets or creates the Provide for the tag, then adds the amount. Each counter Add method
        /// below follows this same pattern. No range check is made, so a negative amount lowers the
        /// total.
        /// </summary>
        public static void AddCardInventoryExpand(int expand, string tag = "") {
            // An empty or null tag maps to the "all" bucket, which is the key OpenPopup looks up
            // when it is opened without a tag.
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                // Add cannot collide with an existing key here, because FindProvide has just found
                // no entry for this tag.
                ProvideList.Add(tag, provide);
            }

            provide.CardInventoryExpand += expand;
        }

        public static void AddCash(int cash, string tag = "") {
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                ProvideList.Add(tag, provide);
            }

            provide.Cash += cash;
        }

        public static void AddGold(int gold, string tag = "") {
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                ProvideList.Add(tag, provide);
            }

            provide.Gold += gold;
        }

        public static void AddLevelBonusGold(int gold, string tag = "") {
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                ProvideList.Add(tag, provide);
            }

            provide.LevelBonusGold += gold;
        }

        public static void AddSubscribeBonusGold(int gold, string tag = "") {
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                ProvideList.Add(tag, provide);
            }

            provide.SubscribeBonusGold += gold;
        }

        public static void AddSpecialGem(int specialGem, string tag = "") {
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                ProvideList.Add(tag, provide);
            }

            provide.SpecialGem += specialGem;
        }

        public static void AddTicket(int ticket, string tag = "") {
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                ProvideList.Add(tag, provide);
            }

            provide.Ticket += ticket;
        }

        public static void AddNicknameChanger(int nicknameChanger, string tag = "") {
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                ProvideList.Add(tag, provide);
            }

            provide.NicknameChanger += nicknameChanger;
        }

          //카드뭉치 선물일때
        private static void AddCardPack_Normal(Data data, string tag = "") {
            // Cards go into the inventory through InventoryControl.AddCards when the reward is
            // added, not when it is shown. Only a non-empty result is recorded for display and
            // triggers the observer notification.
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                ProvideList.Add(tag, provide);
            }

            InventoryControl.CardItem[] cardItems = InventoryControl.AddCards(data);
            if(cardItems != null && 0 < cardItems.Length) {
                CardRaw raw      = new CardRaw();
                raw.CardItems    = cardItems;
                raw.ItemType     = data.ItemType;
                raw.PackSpriteIndex = -1;

                // Quantities 1, 10 and 30 select pack sprites 0, 1 and 2 and are shown as a pack;
                // any other quantity keeps -1. Example: a quantity of 5 leaves -1, so those cards
                // are merged into NormalCardSheet.
                switch(data.Quantity) {
                    case 1:
                        raw.PackSpriteIndex = 0;
                        break;
                    case 10:
                        raw.PackSpriteIndex = 1;
                        break;
                    case 30:
                        raw.PackSpriteIndex = 2;
                        break;
                }
                
                if (raw.PackSpriteIndex != -1) {
                    provide.CardPack.AddLast(raw);
                } else {
                    ExtractCardSheet(provide.NormalCardSheet, raw);
                }
                //선물 받은 카드뭉치 개수별 업적완료
                ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.GetCardInNormal, data.Quantity);
            }
        }

        /// <summary>
        /// Same flow as AddCardPack_Normal. Quantities 1, 10 and 30 select sprites 3, 4 and 5,
        /// PremiumCardSheet is the fallback, and a different observer event is sent.
        /// </summary>
        private static void AddCardPack_Premium(Data data, string tag = "") {
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                ProvideList.Add(tag, provide);
            }

            InventoryControl.CardItem[] cardItems = InventoryControl.AddCards(data);
            if(cardItems != null && 0 < cardItems.Length) {
                CardRaw raw      = new CardRaw();
                raw.CardItems    = cardItems;
                raw.ItemType     = data.ItemType;
                raw.PackSpriteIndex = -1;

                switch(data.Quantity) {
                    case 1:
                        raw.PackSpriteIndex = 3;
                        break;
                    case 10:
                        raw.PackSpriteIndex = 4;
                        break;
                    case 30:
                        raw.PackSpriteIndex = 5;
                        break;
                }
                
                if (raw.PackSpriteIndex != -1) {
                    provide.CardPack.AddLast(raw);
                } else {
                    ExtractCardSheet(provide.PremiumCardSheet, raw);
                }
                //선물 받은 카드뭉치 개수별 업적완료
                ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.GetCardInPremium, data.Quantity);
            }
        }

          //입문자용 카드 선물일때
        private static void AddCardPack_Beginner(Data data, string tag = "") {
            // Always shown as its own pack with sprite 6, whatever the quantity. It is never
            // merged into a sheet and sends no observer notification.
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                ProvideList.Add(tag, provide);
            }

            InventoryControl.CardItem[] cardItems = InventoryControl.AddCards(data);
            if(cardItems != null && 0 < cardItems.Length) {
                CardRaw raw      = new CardRaw();
                raw.CardItems    = cardItems;
                raw.ItemType     = data.ItemType;

                raw.PackSpriteIndex = 6;

                provide.CardPack.AddLast(raw);
            }
        }

        /// <summary>
        /// Never shown as a pack: PackSpriteIndex stays -1 and all cards merge into SuperCardSheet.
        /// No observer notification is sent.
        /// </summary>
        private static void AddCardPack_Super(Data data, string tag = "") {
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                ProvideList.Add(tag, provide);
            }

            InventoryControl.CardItem[] cardItems = InventoryControl.AddCards(data);
            if(cardItems != null && 0 < cardItems.Length) {
                CardRaw raw      = new CardRaw();
                raw.CardItems    = cardItems;
                raw.ItemType     = data.ItemType;
                raw.PackSpriteIndex = -1;

                ExtractCardSheet(provide.SuperCardSheet, raw);
            }
        }

        /// <summary>
        /// Same as AddCardPack_Super, except the cards merge into SpecialCardSheet.
        /// </summary>
        private static void AddCardPack_Special(Data data, string tag = "") {
            tag = (!string.IsNullOrEmpty(tag)) ? tag : "all";

            Provide provide = FindProvide(tag);
            if(provide == null) {
                provide = new Provide();

                ProvideList.Add(tag, provide);
            }

            InventoryControl.CardItem[] cardItems = InventoryControl.AddCards(data);
            if(cardItems != null && 0 < cardItems.Length) {
                CardRaw raw      = new CardRaw();
                raw.CardItems    = cardItems;
                raw.ItemType     = data.ItemType;
                raw.PackSpriteIndex = -1;

                ExtractCardSheet(provide.SpecialCardSheet, raw);
            }
        }

        /// <summary>
        /// A non-empty tag filters out data whose own Tag differs, and matched items are routed by
        /// ItemType. DIAMOND adds to Cash, RHYTHM_POINT to Gold and HEADPHONE to Ticket.
        /// MUSIC_CLEAR, SUBSCRIBE and any category not listed add nothing, and no case here raises
        /// the bonus gold fields.
        /// </summary>
        public static void AddReward(Data provide, string tag = "") {
            // The caller's tag is passed down, not provide.Tag. So with an empty tag, the reward
            // is filed under "all" even when the data carries its own tag.
            if(string.IsNullOrEmpty(tag) || (provide.Tag == tag)) {
                switch(provide.ItemType) {
                    case ItemCategory.CARD_PACK_NORMAL:
                        AddCardPack_Normal(provide, tag);
                        break;
                    case ItemCategory.CARD_PACK_PREMIUM:
                        AddCardPack_Premium(provide, tag);
                        break;
                    case ItemCategory.CARD_PACK_BEGINNER:
                        AddCardPack_Beginner(provide, tag);
                        break;
                    case ItemCategory.CARD_PACK_SUPER:
                        AddCardPack_Super(provide, tag);
                        break;
                    case ItemCategory.CARD_PACK_SPECIAL:
                        AddCardPack_Special(provide, tag);
                        break;
                    case ItemCategory.CARD_INVENTORY_EXPAND:
                        AddCardInventoryExpand(provide.Quantity, tag);
                        break;
                    case ItemCategory.DIAMOND:
                        AddCash(provide.Quantity, tag);
                        break;
                    case ItemCategory.RHYTHM_POINT:
                        AddGold(provide.Quantity, tag);
                        break; 
                    case ItemCategory.HEADPHONE:
                        AddTicket(provide.Quantity, tag);
                        break;
                    case ItemCategory.NICKNAME_CHANGER:
                        AddNicknameChanger(provide.Quantity, tag);
                        break;
                    case ItemCategory.MUSIC_CLEAR: {
                            break;
                        }
                    case ItemCategory.SUBSCRIBE: {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The tag filter is applied here and again inside AddReward. A null list is ignored.
        /// </summary>
        public static void AddRewards(List<Data> list, string tag = "") {
            if(list != null) {
                foreach(Data data in list) {
                    if(string.IsNullOrEmpty(tag) || (data.Tag == tag)) {
                        AddReward(data, tag);
                    }
                }
            }
        }

        /// <summary>
        /// Queue of popup entries. The head is the entry being shown and is removed only when its
        /// step has finished.
        /// </summary>
        public static LinkedList<Params> ViewList {
            get;
            private set;
        }

        /// <summary>
        /// All must stay the last value. AddParams loops from Card up to All, excluding All, so any
        /// value placed after All would be left out of that expansion.
        /// </summary>
        public enum TYPE {
            Card,
            Cash,
            Gold,
            Ticket,
            NicknameChanger,
            All
        }

        /// <summary>
        /// Popup text for one queue entry. Of the handlers here, only the nickname changer popup
        /// reads message, and it uses it as a format string.
        /// </summary>
        public class Params {
            public TYPE type;
            public string icon;
            public string title;
            public string message;
            public string btnOkText;

            /// <summary>
            /// The constructor takes btnOkText before message, unlike the field order. AddParams
            /// passes its arguments in this order when copying an entry.
            /// </summary>
            public Params(TYPE type, string icon, string title, string btnOkText, string message = null) {
                this.icon      = icon;
                this.title     = title;
                this.message   = message;
                this.btnOkText = btnOkText;
                this.type = type;
            }
        }

        /// <summary>
        /// Requires Open() first, because ViewList is null otherwise. An All entry expands into
        /// five copies, typed Card, Cash, Gold, Ticket and NicknameChanger in that order and
        /// sharing the same text. Later, an entry whose total is not positive, or with no cards to
        /// show, is removed without a popup.
        /// </summary>
        public static void AddParams(Params p) {
            if(p.type == TYPE.All) {
                for(TYPE i = TYPE.Card; i < TYPE.All; ++i) {
                    ViewList.AddLast(new Params(i, p.icon, p.title, p.btnOkText, p.message));
                }
            } else {
                ViewList.AddLast(p);
            }
        }

        /// <summary>
        /// Stores the callback and starts the display chain. When the client reports a new message,
        /// the message list is fetched first behind a loading indicator, and the chain starts only
        /// if the fetch result is Complete.
        /// </summary>
        public static void Open(Action callback, string tag = "") {
            Callback = callback;

            if(Client.IsNewMessage) {
                LoadingIndicator.Active();

                MessageControl.GetMessageList(true, (result) => {
                    LoadingIndicator.Complete();
                    if(result == MessageControl.GET_MESSAGE_LIST_RESULT.Complete) {
                        OpenPopup(tag);
                    }
                });
            } else {
                OpenPopup(tag);
            }
        }

        /// <summary>
        /// Dispatches the head of ViewList to the handler for its type. Every entry reads the same
        /// Provide for the tag, so each handler looks at its own counter or lists within those
        /// shared totals.
        /// </summary>
        private static void OpenPopup(string tag = "") {
            if(ViewList != null && 0 < ViewList.Count) {
                Provide provide = FindProvide(!string.IsNullOrEmpty(tag) ? tag : "all");
                if(provide != null) {
                    Params info = ViewList.First.Value;
                    switch(info.type) {
                        case TYPE.Card:
                            OpenCard(provide, info, tag, false, false, false, false, false);
                            break;
                        case TYPE.Cash:
                            OpenCash(provide, info, tag);
                            break;
                        case TYPE.Gold:
                            OpenGold(provide, info, tag);
                            break;
                        case TYPE.Ticket:
                            OpenTicket(provide, info, tag);
                            break;
                        case TYPE.NicknameChanger:
                            OpenNicknameChanger(provide, info, tag);
                            break;
                    }
                } else {
                    // There are no totals for this tag, so the whole queue is dropped and the
                    // chain ends.
                    ViewList.Clear();

                    if(Callback != null) {
                        Callback();
                    }
                }
            } else {
                // An empty queue, or a null one after Close, ends the chain.
                if(Callback != null) {
                    Callback();
                }
            }
        }

        /// <summary>
        /// Shows card groups in a fixed order: packs, then the normal, premium, super and special
        /// sheets, then an inventory-full notice if one is flagged. The lists are walked but not
        /// emptied, so the flags record which groups have already run. Each walker calls back with
        /// its own flag and every earlier flag set. Example: when the premium sheet ends, OpenCard
        /// is called with the first three flags set, which skips packs, normal and premium and
        /// tries super next.
        /// </summary>
        private static void OpenCard(Provide provide, Params info, string tag = "", bool isEndCardPack = false, bool isNormal = false, bool isPremium = false, bool isSuper = false, bool isSpecial = false) {
            if(provide.CardPack != null && 0 < provide.CardPack.Count && !isEndCardPack) {
                OpenCardPack(provide, info, provide.CardPack.First, tag);
            }else if(provide.NormalCardSheet != null && 0 < provide.NormalCardSheet.Count && !isNormal) {
                OpenNormalCardSheet(provide, info, provide.NormalCardSheet.First, tag);
            } else if(provide.PremiumCardSheet != null && 0 < provide.PremiumCardSheet.Count && !isPremium) {
                OpenPremiumCardSheet(provide, info, provide.PremiumCardSheet.First, tag);
            } else if(provide.SuperCardSheet != null && 0 < provide.SuperCardSheet.Count && !isSuper) {
                OpenSuperCardSheet(provide, info, provide.SuperCardSheet.First, tag);
            } else if(provide.SpecialCardSheet != null && 0 < provide.SpecialCardSheet.Count && !isSpecial) {
                OpenSpecialCardSheet(provide, info, provide.SpecialCardSheet.First, tag);
            } else if(MessageControl.IsNewInventoryFullMessage) {
                // The inventory-full notice is shown once: its flag is cleared on close, before
                // the Card entry is removed and the queue moves on.
                Popup.Params param = new Popup.Params();
                param.icon         = LocaleControl.GetString(100601001);
                param.title        = LocaleControl.GetString(100602001);
                param.message      = LocaleControl.GetString(100603001);
                param.btnOkText    = LocaleControl.GetString(100604001);
                param.texture      = InventoryControl.InvenFullTexture;
                param.textureMakePixelPerfect = true;
              
                Popup.Open("Popup_Card_Full", param, (pop2, btn2) => { 
                    MessageControl.IsNewInventoryFullMessage = false;
                    ViewList.RemoveFirst();
                    OpenPopup(tag);
                });
            } else {
                // Nothing is left to show, so the Card entry is removed and the next queue entry
                // is handled.
                ViewList.RemoveFirst();
                OpenPopup(tag);
            }
        }

        /// <summary>
        /// Shows one popup per CardPack node and moves to node.Next from the popup's close
        /// callback. The collected paths are preloaded before each popup opens. A null node means
        /// all packs are done, and control returns to OpenCard with isEndCardPack set.
        /// </summary>
        private static void OpenCardPack(Provide provide, Params info, LinkedListNode<CardRaw> node, string tag = "") {
            if(node != null) {
                CardRaw raw = node.Value;

                List<WWWFile.DownloadPath> paths    = new List<WWWFile.DownloadPath>();
                List<CardObject.Params> cardParams = new List<CardObject.Params>();

                foreach(InventoryControl.CardItem cardItem in raw.CardItems) {
                    cardItem.ExtractPath(paths);

                    cardParams.Add(ViewControl.GetCardViewData(CardControl.SIZE.Large, cardItem));

                }

                LoadingIndicator.Active();
                AssetControl.PreloadTexture(paths, () => {
                    LoadingIndicator.Complete();
                    CardGetPopup.Params param = new CardGetPopup.Params();
                    param.icon         = info.icon;
                    param.title        = info.title;
                    param.btnOkText    = info.btnOkText;
                    param.cardParams   = cardParams.ToArray();
                    param.itemType     = raw.ItemType;
                    param.packSpriteIndex   = raw.PackSpriteIndex;
                    Popup.Open("Popup_Card_Get", param, (pop, btn1) => {
                        CardGetPopup.Result r = (CardGetPopup.Result)btn1;
                        // When the player chooses to equip, the next pack waits until
                        // CardAutoEquip has finished.
                        if(r.isEquip) {
                            CardAutoEquip(raw.CardItems, () => {
                                OpenCardPack(provide, info, node.Next, tag);
                            });
                        } else {
                            OpenCardPack(provide, info, node.Next, tag);
                        }
                    });
                });
            } else {
                OpenCard(provide, info, tag, true);
            }
        }

        /// <summary>
        /// Builds and shows the card popup for one sheet node, then reports the player's equip
        /// choice to callback. Node must not be null, and every caller checks this first. Unlike
        /// OpenCardPack, it does not choose the next step itself.
        /// </summary>
        private static void OpenCardSheet(Params info, LinkedListNode<CardRaw> node, System.Action<bool> callback) {
            CardRaw raw = node.Value;
            
            List<WWWFile.DownloadPath> paths    = new List<WWWFile.DownloadPath>();
            List<CardObject.Params> cardParams = new List<CardObject.Params>();

            foreach(InventoryControl.CardItem cardItem in raw.CardItems) {
                cardItem.ExtractPath(paths);

                cardParams.Add(ViewControl.GetCardViewData(CardControl.SIZE.Large, cardItem));
            }

            LoadingIndicator.Active();
            AssetControl.PreloadTexture(paths, () => {
                LoadingIndicator.Complete();
                CardGetPopup.Params param = new CardGetPopup.Params();
                param.icon         = info.icon;
                param.title        = info.title;
                param.btnOkText    = info.btnOkText;
                param.cardParams   = cardParams.ToArray();
                param.itemType     = raw.ItemType;		  
                param.packSpriteIndex   = raw.PackSpriteIndex;
                Popup.Open("Popup_Card_Get", param, (pop, btn1) => {
                    CardGetPopup.Result r = (CardGetPopup.Result)btn1;
                    if(callback != null) {
                        callback(r.isEquip);
                    }
                });
            });
        }

        /// <summary>
        /// Walks the normal sheet through OpenCardSheet, running CardAutoEquip first when the
        /// player asks for it. At the end it calls OpenCard with the pack and normal flags set.
        /// </summary>
        private static void OpenNormalCardSheet(Provide provide, Params info, LinkedListNode<CardRaw> node, string tag = "") {
            if(node != null) {
                OpenCardSheet(info, node, (isEquip) => {
                    if(isEquip) {
                        CardRaw raw = node.Value;
                        CardAutoEquip(raw.CardItems, () => {
                            OpenNormalCardSheet(provide, info, node.Next, tag);
                        });
                    } else {
                        OpenNormalCardSheet(provide, info, node.Next, tag);
                    }
                });
            } else {
                OpenCard(provide, info, tag, true, true);
            }
        }

        /// <summary>
        /// Same steps as OpenNormalCardSheet for the premium sheet, ending with the premium flag
        /// also set.
        /// </summary>
        private static void OpenPremiumCardSheet(Provide provide, Params info, LinkedListNode<CardRaw> node, string tag = "") {
            if(node != null) {
                OpenCardSheet(info, node, (isEquip) => {
                    if(isEquip) {
                        CardRaw raw = node.Value;
                        CardAutoEquip(raw.CardItems, () => {
                            OpenPremiumCardSheet(provide, info, node.Next, tag);
                        });
                    } else {
                        OpenPremiumCardSheet(provide, info, node.Next, tag);
                    }
                });
            } else {
                OpenCard(provide, info, tag, true, true, true);
            }
        }
        
        /// <summary>
        /// Same steps for the super sheet, ending with four flags set.
        /// </summary>
        private static void OpenSuperCardSheet(Provide provide, Params info, LinkedListNode<CardRaw> node, string tag = "") {
            if(node != null) {
                OpenCardSheet(info, node, (isEquip) => {
                    if(isEquip) {
                        CardRaw raw = node.Value;
                        CardAutoEquip(raw.CardItems, () => {
                            OpenSuperCardSheet(provide, info, node.Next, tag);
                        });
                    } else {
                        OpenSuperCardSheet(provide, info, node.Next, tag);
                    }
                });
            } else {
                OpenCard(provide, info, tag, true, true, true, true);
            }
        }

        /// <summary>
        /// Same steps for the special sheet, ending with all five flags set, so OpenCard then goes
        /// on to the inventory-full check.
        /// </summary>
        private static void OpenSpecialCardSheet(Provide provide, Params info, LinkedListNode<CardRaw> node, string tag = "") {
            if(node != null) {
                OpenCardSheet(info, node, (isEquip) => {
                    if(isEquip) {
                        CardRaw raw = node.Value;
                        CardAutoEquip(raw.CardItems, () => {
                            OpenSpecialCardSheet(provide, info, node.Next, tag);
                        });
                    } else {
                        OpenSpecialCardSheet(provide, info, node.Next, tag);
                    }
                });
            } else {
                OpenCard(provide, info, tag, true, true, true, true, true);
            }
        }

      /// <summary>
      /// Keeps, for each artist code, the card with the highest StatSummary; on a tie the earlier
      /// card stays, because the comparison is strict. Example: A (artist 1, 50), B (artist 1, 70)
      /// and C (artist 2, 40) leave B and C. Only the cards that InventoryControl.IsBetterCard
      /// accepts are sent, in a single MulitEquip call. The callback runs after that call whatever
      /// its result, or straight away when no card qualifies.
      /// </summary>
      private static void CardAutoEquip(InventoryControl.CardItem[] cardItems, System.Action callback) {
        // The capacity is cardItems.Length, which is enough because the list holds at most one
        // entry per card.
        FastArray<InventoryControl.CardItem> artistCheckList = new FastArray<InventoryControl.CardItem>(cardItems.Length);

        for (int i = 0; i < cardItems.Length; i++)
        {
          InventoryControl.CardItem servedCard = cardItems[i];
          InventoryControl.CardItem equippedCard = null;

          for (int j = 0; j < artistCheckList.Count; j++)
          {
            if (artistCheckList[j].Card.ArtistCode == servedCard.Card.ArtistCode)
            {
              equippedCard = artistCheckList[j];
              break;
            }
          }

          if (equippedCard == null)
          {
            artistCheckList.Add(servedCard);
          }
          else
          {
            if (equippedCard.StatSummary < servedCard.StatSummary)
            {
              artistCheckList.Remove(equippedCard);
              artistCheckList.Add(servedCard);
            }
          }
        }

        List<InventoryControl.CardItem> autoEquipData = new List<InventoryControl.CardItem>();

        for (int i = 0; i < artistCheckList.Count; i++)
        {
          InventoryControl.CardItem currentData = artistCheckList[i];

          if (InventoryControl.IsBetterCard(currentData))
          {
            autoEquipData.Add(currentData);
          }
        }

        if (0 < autoEquipData.Count)
        {
          LoadingIndicator.Active();
          InventoryControl.MulitEquip(autoEquipData.ToArray(), (result) =>
          {
            LoadingIndicator.Complete();

            if (callback != null)
            {
              callback();
            }
          });
        }
        else
        {
          if (callback != null)
          {
            callback();
          }
        }
      }

        /// <summary>
        /// The diamond total is credited in the popup's close callback, so nothing is added until
        /// the player closes the popup. A total of zero or less skips the popup and only advances
        /// the queue.
        /// </summary>
        private static void OpenCash(Provide provide, Params info, string tag = "") {
            if(0 < provide.Cash) {
                RewardPopup.Params param = new RewardPopup.Params();
                param.icon            = info.icon;
                param.title           = info.title;
                param.btnOkText       = info.btnOkText;

                param.reward          = info.type;
                param.cash            = provide.Cash;
                Popup.Open("Popup_Reward", param, (pop, btn) => {
                    UserControl.Diamond += provide.Cash;

                    ViewList.RemoveFirst();
                    OpenPopup(tag);
                });
            } else {
                ViewList.RemoveFirst();
                OpenPopup(tag);
            }
        }

        private static void OpenGold(Provide provide, Params info, string tag = "")
        {
            // 튜토리얼 미완료 시 호출 방지
          if (!TutorialControl.IsCompleted)
          {
            // Without its popup the gold goes to the wallet, and gold taken after the star is the
            // tutorial's next step; the chain goes on.
            if (0 < provide.Gold)
            {
              // Only provide.Gold is credited on this path; the bonus gold fields are not added.
              UserControl.RhythmPoint += provide.Gold;
              if (TutorialControl.Step == TutorialStep.PROFILE_SETTING)
              {
                TutorialControl.NextState(TutorialControl.StoreByResult);
              }
            }
            ViewList.RemoveFirst();
            OpenPopup(tag);
            return;
          }

            if (0 < provide.Gold)
            {
              RewardPopup.Params param = new RewardPopup.Params();
              param.icon = info.icon;
              param.title = info.title;
              param.btnOkText = info.btnOkText;
              param.reward = info.type;

              // The bonus state follows which bonus totals are positive: both give All, one alone
              // gives Subscribe or Level, and neither gives None.
              if (0 < provide.SubscribeBonusGold && 0 < provide.LevelBonusGold)
              {
                param.goldState = RewardPopup.GOLD_STATE.All;
              }
              else if (0 < provide.SubscribeBonusGold)
              {
                param.goldState = RewardPopup.GOLD_STATE.Subscribe;
              }
              else if (0 < provide.LevelBonusGold)
              {
                param.goldState = RewardPopup.GOLD_STATE.Level;
              }
              else
              {
                param.goldState = RewardPopup.GOLD_STATE.None;
              }

              // Example: Gold 100, SubscribeBonusGold 100 and LevelBonusGold 20 give the All state
              // and a total of 220. The popup shows 100 as the base and 220 as the total, and 220
              // is credited on close.
              int allSumGold = provide.Gold + provide.SubscribeBonusGold + provide.LevelBonusGold;

              param.gold = provide.Gold;
              param.totalGold = allSumGold;

              param.subscribeHeader = LocaleControl.GetString(100703016);
              param.subscribeBonus = 2; //=2배
              param.level = UserControl.Level;
              param.levelHeader = LocaleControl.GetString(100703017);
              param.levelBonus = provide.LevelBonusGold;

              Popup.Open("Popup_Reward", param, (pop, btn) => {
                UserControl.RhythmPoint += allSumGold;

                ViewList.RemoveFirst();
                OpenPopup(tag);
              });
            }
            else
            {
              ViewList.RemoveFirst();
              OpenPopup(tag);
            }
        }

        /// <summary>
        /// Same flow as OpenCash for tickets: the count is credited to UserControl.Headphone when
        /// the popup closes, and a total of zero or less skips the popup.
        /// </summary>
        private static void OpenTicket(Provide provide, Params info, string tag = "") {
            if(0 < provide.Ticket) {
                RewardPopup.Params param = new RewardPopup.Params();
                param.icon            = info.icon;
                param.title           = info.title;
                param.btnOkText       = info.btnOkText;

                param.reward          = info.type;
                param.ticket          = provide.Ticket;
                Popup.Open("Popup_Reward", param, (pop, btn) => {
                    UserControl.Headphone += provide.Ticket;

                    ViewList.RemoveFirst();
                    OpenPopup(tag);
                });
            } else {
                ViewList.RemoveFirst();
                OpenPopup(tag);
            }
        }

        /// <summary>
        /// Uses the plain notice popup. info.message is a format string with the count as argument
        /// {0}; for a count of 2, "{0}" becomes "2". An empty message leaves the popup's message
        /// unset, and the count is credited on close.
        /// </summary>
        private static void OpenNicknameChanger(Provide provide, Params info, string tag = "") {
            if(0 < provide.NicknameChanger) {
                Popup.Params param = new Popup.Params();
							  param.icon = info.icon;
                param.title = info.title;
                param.btnOkText = info.btnOkText;
                if(!string.IsNullOrEmpty(info.message)) {
                    param.message = string.Format(info.message, provide.NicknameChanger);
                }
                Popup.Open("Popup_Notice_1Btn", param, (pop, btn) => {
                    UserControl.NicknameChanger += provide.NicknameChanger;

                    ViewList.RemoveFirst();
                    OpenPopup(tag);
                });
            } else {
                ViewList.RemoveFirst();
                OpenPopup(tag);
            }
        }
    }
}
