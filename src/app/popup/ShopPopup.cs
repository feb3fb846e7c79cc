/*
 * Runs the in-game shop popup: eight category tabs, each with pre-placed item slots filled from
 * the matching store control's display list, and a buy flow for any tapped item. On build it
 * labels the tabs, selects the requested tab, starts the shop BGM and fades it in while fading out
 * the other BGM tracks that were playing. On close it reverses this: it fades the shop track out
 * and closes it, then fades the remembered tracks back in. The fades run as coroutine tasks over
 * static linked lists, and a static Generation counter lets a newer build or close cancel older
 * fades. Buying hides the popup, preloads the product image and opens a confirmation popup; on OK
 * it checks balances where it can, calls StoreControl, and routes the result to success or failure
 * popups that show the shop again. Static helpers read the billing system data and the device SIM
 * state to decide whether a purchase uses message payment or the "special" path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using com.quaretra.superstar.client.model.type;

using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.external;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.control.contents;

namespace com.quaretra.superstar.app.popup
{
    public class ShopPopup : Popup
    {
        /// <summary>
        /// Result of getPurchaseInfo's check of which payment routes exist: both routes, only the
        /// message route, or only the SDK channel route.
        /// </summary>
        private enum PurchaseType
        {
            BOTH,
            ONLY_MESSAGE,
            ONLY_SDK
        }

        /// <summary>
        /// Passed through Popup.Open. OnBuild casts ParamBuffer straight to this type, so opening
        /// the shop with any other Params type throws InvalidCastException before anything is laid
        /// out.
        /// </summary>
        public class Params : Popup.Params
        {
            /// <summary>
            /// Tab selected when the popup builds. Its numeric value also indexes Menus.
            /// </summary>
            public TYPE type;

            public POPTYPE place;

            public Params() { }
        }

        /// <summary>
        /// UI references for one tab, assigned in the inspector. Menus must be ordered by TYPE
        /// value, because SelectedMenu indexes it with (int)Type and OnBuild labels Menus[0] to
        /// Menus[7] by position.
        /// </summary>
        [Serializable]
        public class Menu
        {
            public UICache Base;
            public UICache Box;
            public UICache Icon;
            public UILabel Text;
            public UICache ItemBase;
            /// <summary>
            /// Slots placed in advance. SetItems hides every one and shows only those whose index
            /// has an entry in the tab's store list. On the Recommend tab, Update casts each slot
            /// to RecommendShopItemObject.
            /// </summary>
            public List<ShopItemObject> Items;
        }

        /// <summary>
        /// Values double as indexes into Menus. OnMenu parses a tab button's GameObject name as one
        /// of these numbers; for example, a button named "3" selects Ticket.
        /// </summary>
        public enum TYPE
        {
            Recommend = 0,
            Cash,
            Gold,
            Ticket,
            CardPack,
            InvenExpand,
            MonthlyFree,
            Package
        }

        public enum POPTYPE
        {
            Normal,
            PurchaseInduction
        }

        public UICache BtnSupportBase;
        public List<Menu> Menus;

        /// <summary>
        /// BGM tracks, other than the shop track, that were playing when the shop was built.
        /// OnClose queues them for fade-in and then clears this array.
        /// </summary>
        private FastArray<MiniAudioCS> PrevBgms = new FastArray<MiniAudioCS>(4);

        /// <summary>
        /// Looked up again on every read, so it always follows Type. It throws if Menus has fewer
        /// entries than the current enum value.
        /// </summary>
        private Menu SelectedMenu
        {
            get
            {
                return Menus[(int)Type];
            }
        }

        /// <summary>
        /// Current tab. It is changed only through SetState, which also redraws the tab's items.
        /// </summary>
        private TYPE Type;
        private int SelectedIndex;

        /// <summary>
        /// Layout values read by ResetScaleBg: a fixed top offset and a bottom padding, both added
        /// around the lowest visible slot when the background height is computed.
        /// </summary>
        private float bgStartY = 219f;
        private float bgEndHeidht = 40f;

        /// <summary>
        /// Hides the transform and locks FBtn. OnClose unlocks FBtn, so the two calls stay paired
        /// over the popup's life.
        /// </summary>
        protected override void OnStart()
        {
            base.transform.HideTransform();

            AnySdkControl.FBtn.Lock();
        }

        protected override void OnBuild()
        {
            // Direct cast, so ParamBuffer must hold a ShopPopup.Params.
            Params shopParams = (Params)ParamBuffer;

            // Menus needs at least eight entries. Each tab label comes from a fixed locale string
            // id, assigned by position.
            Menus[0].Text.text = LocaleControl.GetString(62503009);
            Menus[1].Text.text = LocaleControl.GetString(62503001);
            Menus[2].Text.text = LocaleControl.GetString(62503002);
            Menus[3].Text.text = LocaleControl.GetString(62503003);
            Menus[4].Text.text = LocaleControl.GetString(62503004);
            Menus[5].Text.text = LocaleControl.GetString(62503005);
            Menus[6].Text.text = LocaleControl.GetString(62503006);
            Menus[7].Text.text = LocaleControl.GetString(62503007);

            // Lays out the requested tab's items before any music work starts.
            SetState(shopParams.type);

            // Bumping the shared counter makes any fade coroutine still running from an earlier
            // build or close stop at its next check. Those coroutines iterate the same static
            // lists that are refilled below.
            ++Generation;
            // The returned handle is kept only so the loop below can tell the shop track apart
            // from every other track in BgmPlayer.
            MiniAudioCS shopBgm = BgmPlayer.Play(
                AssetControl.BGM_SHOP, true,
                0f, true, true
                );

            // Both lists are static and shared with the fade coroutines. They are emptied before
            // refilling; any older coroutine holding them exits on its Generation check instead of
            // fading the new entries.
            PrevBgmsFO.Clear();
            PrevBgmsFI.Clear();

            // Collects every playing track except the shop one. For example, if BgmPlayer holds a
            // field track and the shop track, only the field track is remembered and queued to
            // fade out.
            int bgmCount = BgmPlayer.Count;
            for (int i = 0; i < bgmCount; ++i)
            {
                MiniAudioCS audio = BgmPlayer.GetAt(i);

                if (audio == shopBgm)
                    continue;

                PrevBgms.Add(audio);

                //FadeOut
                PrevBgmsFO.AddLast(audio);
            }
            // A fade-out task is queued only when some other track was playing. isAutoClose is
            // false, so those tracks keep their handles and can be faded back in on close.
            if (0 < PrevBgmsFO.Count)
            {
                CoroutineTaskManager.AddTask(
                FadeOutAudio(PrevBgmsFO, FADE_SPEED, false, Generation)
                );
            }

            // The shop track is always queued for fade-in, tagged with the same generation as the
            // fade-out.
            PrevBgmsFI.AddLast(shopBgm);
            CoroutineTaskManager.AddTask(
            FadeInAudio(PrevBgmsFI, FADE_SPEED, Generation)
            );
        }

        /// <summary>
        /// Runs each frame, but does work only while the Recommend tab is selected. It refreshes
        /// each time-limited slot's countdown and rebuilds the tab once a time-limited entry
        /// expires, or once the next scheduled change time has passed for an empty slot.
        /// </summary>
        void Update()
        {
            if (Type != TYPE.Recommend)
                return;

            DateTime now = TimeControl.CurrentTime;
            List<ShopItemObject> shopItems = SelectedMenu.Items;
            // Slots past the display list's length are skipped. Count is read on every pass, so a
            // list rebuilt partway through is picked up for the remaining slots.
            for (int i = 0; i < shopItems.Count; ++i)
            {
                var shopItem = (RecommendShopItemObject)shopItems[i];
                if (i < RecommendStoreControl.DisplayList.Count)
                {
                    var data = RecommendStoreControl.DisplayList[i];
                    if (data != null)
                    {
                        if (data.Type == com.quaretra.superstar.app.control.contents.RecommendStoreControl.TYPE.TIME_LIMIT)
                        {
                            // Time left until the entry's end. It turns zero or negative once
                            // EndAt is reached.
                            TimeSpan elapsedTime = data.DisplayTerm.EndAt - now;

                            // Whole days come from TotalDays, so spans over a month still show
                            // their full day count. For example, 1 day 2 h 3 min 4 s formats as
                            // "01:02:03:04"; D2 pads to two digits and widens for 100 days or
                            // more.
                            string elapsedTimeText = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}",
                                (int)elapsedTime.TotalDays, elapsedTime.Hours, elapsedTime.Minutes, elapsedTime.Seconds
                                );
                            shopItem.RefreshRemainingTime(elapsedTimeText);

                            // On expiry, the display list is rebuilt and the current tab is laid
                            // out again, which can change how many slots are visible.
                            if (elapsedTime.TotalSeconds <= 0.0d)
                            {
                                RecommendStoreControl.UpdateDisplayList();
                                SetCurrentState();
                            }
                        }
                    }
                    else
                    {
                        // A null entry is an empty slot. It triggers a rebuild only when NextTime
                        // is set (not MaxValue) and already in the past.
                        if (RecommendStoreControl.NextTime != DateTime.MaxValue && RecommendStoreControl.NextTime < now)
                        {
                            RecommendStoreControl.UpdateDisplayList();
                            SetCurrentState();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the loading indicator and looks up induction popup data for the SHOP scene type.
        /// If data exists, it opens that popup and, once the popup closes, completes the indicator
        /// and stores the current time in milliseconds as the confirm time. If not, it completes
        /// the indicator at once.
        /// </summary>
        void SetPurchasePopup()
        {
            LoadingIndicator.Active();

            PurchasePopupControl.Data data = PurchasePopupControl.FindBySceneType(PurchasePopupControl.UseSceneType.SHOP);
            if (data != null)
            {
                PurchaseInductionPopup.Params param = new PurchaseInductionPopup.Params();
                param.data = data;
                Popup.Open("Popup_PurchaseInduction", param, delegate (Popup pop, Popup.Result btn)
                {
                    LoadingIndicator.Complete();
                    PurchasePopupControl.SetPurchasePopupConfirmTimeMs(PurchasePopupControl.UseSceneType.SHOP, TimeControl.CurrentTimeMs);
                });
            }
            else
            {
                LoadingIndicator.Complete();
            }
        }

        protected override void OnClose()
        {
            // Bumping Generation cancels OnBuild's fades if they are still running, for example
            // when the shop closes partway through the fade-in.
            ++Generation;
            PrevBgmsFO.Clear();

            // The shop track is found by its asset, not by the handle from OnBuild. FindIndex
            // gives -1 when it is no longer playing, and then no fade-out is queued.
            int shopBgmIndex = BgmPlayer.FindIndex(AssetControl.BGM_SHOP);
            if (shopBgmIndex != -1)
            {
                //FadeOut
                PrevBgmsFO.AddLast(BgmPlayer.GetAt(shopBgmIndex));
                // isAutoClose is true, so the shop track is closed once its volume reaches 0.
                CoroutineTaskManager.AddTask(
                FadeOutAudio(PrevBgmsFO, FADE_SPEED, true, Generation)
                );
            }

            PrevBgmsFI.Clear();

            // Queues every remembered track for fade-in, under the same generation as the shop
            // fade-out.
            int bgmCount = PrevBgms.Count;
            for (int i = 0; i < bgmCount; ++i)
            {
                //FadeIn
                PrevBgmsFI.AddLast(PrevBgms[i]);
            }
            if (0 < PrevBgmsFI.Count)
            {
                CoroutineTaskManager.AddTask(
                FadeInAudio(PrevBgmsFI, FADE_SPEED, Generation)
                );
            }

            // Emptied so the next build starts with a fresh set of remembered tracks.
            PrevBgms.Clear();

            // Releases the lock taken in OnStart.
            AnySdkControl.FBtn.Unlock();
        }

        /// <summary>
        /// Volume change per frame. A full fade from 1 to 0 takes 30 frames, because 29 steps reach
        /// only 0.9686 and the 30th step clamps to 0.
        /// </summary>
        private const float FADE_SPEED = 0.0334f;

        /// <summary>
        /// Shared by every ShopPopup instance and by the fade coroutines, which remove entries as
        /// they finish.
        /// </summary>
        private static LinkedList<MiniAudioCS> PrevBgmsFO = new LinkedList<MiniAudioCS>();
        private static LinkedList<MiniAudioCS> PrevBgmsFI = new LinkedList<MiniAudioCS>();
        /// <summary>
        /// Incremented on every build and close. A fade compares its captured value against it
        /// before starting and after each frame, and stops once they differ.
        /// </summary>
        private static int Generation = 0;

        /// <summary>
        /// Each frame, lowers every listed track's volume by speed, clamped to 0..1. A track leaves
        /// the list when it reaches 0, and is closed first if isAutoClose is set. Null tracks, and
        /// tracks for which mina_is_valid returns nonzero, are removed without a volume change. The
        /// coroutine ends when the list is empty or Generation moves on.
        /// </summary>
        private static IEnumerator FadeOutAudio(LinkedList<MiniAudioCS> audioList, float speed, bool isAutoClose, int gen)
        {
            // A task queued before a newer build or close never touches volume.
            if (gen != Generation)
                yield break;

            var e = new WaitForEndOfFrame();
            while (0 < audioList.Count)
            {
                // The nodes are walked by hand because entries are removed during the walk.
                for (LinkedListNode<MiniAudioCS> node = audioList.First; node != null; )
                {
                    MiniAudioCS audio = node.Value;
                    if (audio != null && MiniAudioCS.mina_is_valid(audio.Handle, audio.UniqueKey) == 0)
                    {
                        float vol = MiniAudioCS.GetVolume(audio.Handle);
                        vol = Mathf.Clamp01(vol - speed);
                        MiniAudioCS.SetVolume(audio.Handle, vol);
                        // Only tracks still above 0 stay in the list. Silent and invalid tracks
                        // fall through to removal.
                        if (0f < vol)
                        {
                            node = node.Next;
                            continue;
                        }
                        else
                        {
                            if (isAutoClose)
                                audio.Close();
                        }
                    }
                    // The next node is read before removal, because a removed node no longer links
                    // to its neighbour.
                    var nodeTemp = node;
                    node = node.Next;
                    audioList.Remove(nodeTemp);
                }
                // One volume step per frame; the counter is checked on resume.
                yield return e;
                if (gen != Generation)
                    yield break;
            }
        }

        /// <summary>
        /// Mirror of FadeOutAudio, but it raises volume toward 1 and never closes a track. It
        /// starts from each track's current volume; for example, a track at 0.5 needs 15 frames to
        /// reach 1.
        /// </summary>
        private static IEnumerator FadeInAudio(LinkedList<MiniAudioCS> audioList, float speed, int gen)
        {
            if (gen != Generation)
                yield break;

            var e = new WaitForEndOfFrame();
            while (0 < audioList.Count)
            {
                for (LinkedListNode<MiniAudioCS> node = audioList.First; node != null; )
                {
                    MiniAudioCS audio = node.Value;
                    if (audio != null && MiniAudioCS.mina_is_valid(audio.Handle, audio.UniqueKey) == 0)
                    {
                        float vol = MiniAudioCS.GetVolume(audio.Handle);
                        vol = Mathf.Clamp01(vol + speed);
                        MiniAudioCS.SetVolume(audio.Handle, vol);
                        // Tracks stay listed until they reach full volume. Invalid or null tracks
                        // are dropped at once.
                        if (1f > vol)
                        {
                            node = node.Next;
                            continue;
                        }
                    }
                    var nodeTemp = node;
                    node = node.Next;
                    audioList.Remove(nodeTemp);
                }
                yield return e;
                if (gen != Generation)
                    yield break;
            }
        }

        /// <summary>
        /// Redraws the current tab's slots without changing tab highlighting. It is called after
        /// store or user data changes.
        /// </summary>
        public void SetCurrentState()
        {
            SetItems(Type, SelectedMenu.Items);
        }

        /// <summary>
        /// Switches tabs. The chosen tab gets its box and item base active and black icon and text;
        /// every other tab is hidden and drawn white. Only the chosen tab's slots are redrawn.
        /// </summary>
        private void SetState(TYPE type)
        {
            Type = type;
            SelectedIndex = -1;
            foreach (Menu menu in Menus)
            {
                // Compared by reference. SelectedMenu resolves to Menus[(int)Type] for the new
                // Type.
                if (SelectedMenu == menu)
                {
                    menu.Box.gameObject.SetActive(true);
                    menu.ItemBase.gameObject.SetActive(true);
                    menu.Icon.sprite.color = Color.black;
                    menu.Text.color = Color.black;
                    SetItems(type, menu.Items);
                }
                else
                {
                    menu.Box.gameObject.SetActive(false);
                    menu.ItemBase.gameObject.SetActive(false);
                    menu.Icon.sprite.color = Color.white;
                    menu.Text.color = Color.white;
                }
            }
        }

        /// <summary>
        /// Hides every slot, then hands each one to the tab's refresh method. Each refresh method
        /// shows a slot only when its index has store data, and writes that slot's row y and box
        /// height into posY and itemHeight. Slots are visited in order, so both end as the values
        /// of the last visible slot, or stay 0 when none is shown.
        /// </summary>
        private void SetItems(TYPE type, List<ShopItemObject> shopItems)
        {
            float posY = 0.0f;
            float itemHeight = 0.0f;

            for (int i = 0; i < shopItems.Count; ++i)
            {
                ShopItemObject shopItem = shopItems[i];
                shopItem.IsVisible = false;
                // There is no default case, so a TYPE value outside these cases leaves every slot
                // hidden.
                switch (type)
                {
                    case TYPE.Recommend:
                        RefreshRecommend(shopItem, i, ref posY, ref itemHeight);
                        break;

                    case TYPE.Cash:
                        RefreshCash(shopItem, i, ref posY, ref itemHeight);
                        break;

                    case TYPE.Gold:
                        RefreshGold(shopItem, i, ref posY, ref itemHeight);
                        break;

                    case TYPE.Ticket:
                        RefreshTicket(shopItem, i, ref posY, ref itemHeight);
                        break;

                    case TYPE.CardPack:
                        RefreshCardpack(shopItem, i, ref posY, ref itemHeight);
                        break;

                    case TYPE.InvenExpand:
                        RefreshInvenExpand(shopItem, i, ref posY, ref itemHeight);
                        break;

                    case TYPE.MonthlyFree:
                        RefreshMonthlyFree(shopItem, i, ref posY, ref itemHeight);
                        break;

                    case TYPE.Package:
                        RefreshPackage(shopItem, i, ref posY, ref itemHeight);
                        break;
                }
            }

            // The background is sized from the last visible slot found above.
            ResetScaleBg(posY, itemHeight);
        }

        /// <summary>
        /// A slot shows when its index is within DisplayList, even if the entry is null; a null
        /// entry shows the empty time-limit text. A TIME_LIMIT entry gets a header. A LEVEL_LIMIT
        /// entry shows lock text only while the user's level is below the unlock level.
        /// </summary>
        private void RefreshRecommend(ShopItemObject shopItem, int index, ref float posY, ref float itemHeight)
        {
            var popupParams = new RecommendShopItemObject.Params();
            if (index < RecommendStoreControl.DisplayList.Count)
            {
                // The row parent's y is recorded rather than the slot's own, so slots are expected
                // to sit under per-row parents. ResetScaleBg uses this value's absolute size.
                posY = shopItem.transform.parent.localPosition.y;
                itemHeight = shopItem.Box.transform.localScale.y;
                var data = RecommendStoreControl.DisplayList[index];
                if (data != null)
                {
                    popupParams.itemPath = data.ProductImageDownloadPath;
                    popupParams.isTimeLimitEmpty = false;
                    switch (data.Type)
                    {
                        case RecommendStoreControl.TYPE.TIME_LIMIT:
                            popupParams.isTimeLimit = true;
                            popupParams.timeLimitHeader = LocaleControl.GetString(62503010);
                            break;
                        case RecommendStoreControl.TYPE.LEVEL_LIMIT:
                            // A null UnlockLevel shows no lock. For example, with unlock level 20
                            // and user level 15, the slot shows the lock text formatted with 20.
                            if (data.UnlockLevel != null && UserControl.Level < (int)data.UnlockLevel)
                            {
                                popupParams.isLevelLimit = true;
                                popupParams.levelLimit = string.Format(LocaleControl.GetString(62503011), data.UnlockLevel);
                            }
                            break;
                    }
                }
                else
                {
                    popupParams.isTimeLimitEmpty = true;
                    popupParams.timeLimitEmpty = LocaleControl.GetString(62503012);
                }
                shopItem.IsVisible = true;
                shopItem.Refresh(popupParams);
            }
        }

        /// <summary>
        /// Entries are shown in list order, with their first-purchase flag. OnBuyCash clears that
        /// flag after a successful purchase.
        /// </summary>
        private void RefreshCash(ShopItemObject shopItem, int index, ref float posY, ref float itemHeight)
        {
            var popupParams = new ShopItemObject.Params();
            if (index < DiamondStoreControl.DisplayList.Count)
            {
                posY = shopItem.transform.parent.localPosition.y;
                itemHeight = shopItem.Box.transform.localScale.y;
                var data = DiamondStoreControl.DisplayList[index];
                popupParams.itemPath = data.ProductImageDownloadPath;
                popupParams.isFirstPurchase = data.IsFirstPurchase;
                shopItem.IsVisible = true;
                shopItem.Refresh(popupParams);
            }
        }

        private void RefreshGold(ShopItemObject shopItem, int index, ref float posY, ref float itemHeight)
        {
            var popupParams = new ShopItemObject.Params();
            if (index < RhythmPointStoreControl.DisplayList.Count)
            {
                posY = shopItem.transform.parent.localPosition.y;
                itemHeight = shopItem.Box.transform.localScale.y;
                var data = RhythmPointStoreControl.DisplayList[index];
                popupParams.itemPath = data.ProductImageDownloadPath;
                popupParams.isFirstPurchase = data.IsFirstPurchase;
                shopItem.IsVisible = true;
                shopItem.Refresh(popupParams);
            }
        }

        /// <summary>
        /// Ticket entries never show the first-purchase mark.
        /// </summary>
        private void RefreshTicket(ShopItemObject shopItem, int index, ref float posY, ref float itemHeight)
        {
            var popupParams = new ShopItemObject.Params();
            if (index < HeadphoneStoreControl.DisplayList.Count)
            {
                posY = shopItem.transform.parent.localPosition.y;
                itemHeight = shopItem.Box.transform.localScale.y;
                var data = HeadphoneStoreControl.DisplayList[index];
                popupParams.itemPath = data.ProductImageDownloadPath;
                popupParams.isFirstPurchase = false;
                shopItem.IsVisible = true;
                shopItem.Refresh(popupParams);
            }
        }

        /// <summary>
        /// Maps the store's pack index to the slot's packIndex. Normal packs map 0→0 and 1→1;
        /// premium packs map 2→3 and 3→4. Any other index leaves packIndex at its Params default.
        /// OnBuyCardPack uses the same mapping for the buy popup.
        /// </summary>
        private void RefreshCardpack(ShopItemObject shopItem, int index, ref float posY, ref float itemHeight)
        {
            var popupParams = new CardShopItemObject.Params();
            if (index < CardStoreControl.DisplayList.Count)
            {
                posY = shopItem.transform.parent.localPosition.y;
                itemHeight = shopItem.Box.transform.localScale.y;
                var data = CardStoreControl.DisplayList[index];
                popupParams.itemPath = data.ProductImageDownloadPath;
                popupParams.isFirstPurchase = false;
                switch (data.PaymentType)
                {
                    case ItemCategory.CARD_PACK_NORMAL:
                        popupParams.isNormal = true;
                        switch (data.Index)
                        {
                            case 0:
                                popupParams.packIndex = 0;
                                break;

                            case 1:
                                popupParams.packIndex = 1;
                                break;
                        }
                        break;

                    case ItemCategory.CARD_PACK_PREMIUM:
                        popupParams.isNormal = false;
                        switch (data.Index)
                        {
                            case 2:
                                popupParams.packIndex = 3;
                                break;

                            case 3:
                                popupParams.packIndex = 4;
                                break;
                        }
                        break;
                }
                shopItem.IsVisible = true;
                shopItem.Refresh(popupParams);
            }
        }

        /// <summary>
        /// The number of visible slots comes from DisplayCount, not from a list. Every visible slot
        /// shows the same entry, found by the user's current expansion count. When Find returns
        /// null, the first product's image is shown with the max flag and a fixed locale text in
        /// place of a price.
        /// </summary>
        private void RefreshInvenExpand(ShopItemObject shopItem, int index, ref float posY, ref float itemHeight)
        {
            var popupParams = new PriceShopItemObject.Params();
            if (index < CardInvenExpandStoreControl.DisplayCount)
            {
                posY = shopItem.transform.parent.localPosition.y;
                itemHeight = shopItem.Box.transform.localScale.y;
                CardInvenExpandStoreControl.Data data = CardInvenExpandStoreControl.Find(UserControl.CardInvenExpandCount);
                if (data != null)
                {
                    popupParams.itemPath = data.ProductImageDownloadPath;
                    popupParams.isPriceMax = false;
                    popupParams.price = data.Price.ToCommaSeparatedString();
                }
                else
                {
                    popupParams.itemPath = CardInvenExpandStoreControl.First.ProductImageDownloadPath;
                    popupParams.isPriceMax = true;
                    popupParams.price = LocaleControl.GetString(60103001);
                }
                shopItem.IsVisible = true;
                shopItem.Refresh(popupParams);
            }
        }

        /// <summary>
        /// Shows each subscription product with the user's remaining time for that type. A SUPER or
        /// SPECIAL product is disabled while the user already holds that subscription; other types
        /// keep the Params default.
        /// </summary>
        private void RefreshMonthlyFree(ShopItemObject shopItem, int index, ref float posY, ref float itemHeight)
        {
            var popupParams = new MonthlyFreeShopItemObject.Params();
            if (index < MonthlyFeeStoreControl.DisplayList.Count)
            {
                DateTime now = TimeControl.CurrentTime;
                posY = shopItem.transform.parent.localPosition.y;
                itemHeight = shopItem.Box.transform.localScale.y;
                var data = MonthlyFeeStoreControl.DisplayList[index];
                var type = data.Type;
                popupParams.itemPath = new TexturePath(data.ProductImageDownloadPath);
                // Uses the same now as captured above, so the remaining time and the rest of the
                // row agree.
                popupParams.remainingTime = UserControl.SubscribeRemainingTime(type, now);
                popupParams.daysText = LocaleControl.GetString(62503008);
                if (type == SubscribeType.SUPER)
                {
                    popupParams.isEnabled = !UserControl.IsSuper;
                }
                else if (type == SubscribeType.SPECIAL)
                {
                    popupParams.isEnabled = !UserControl.IsSpecial;
                }
                shopItem.IsVisible = true;
                shopItem.Refresh(popupParams);
            }
        }

        /// <summary>
        /// A package is shown but disabled when its code is not among the user's available beginner
        /// products.
        /// </summary>
        private void RefreshPackage(ShopItemObject shopItem, int index, ref float posY, ref float itemHeight)
        {
            var popupParams = new ShopItemObject.Params();
            if (index < PackageStoreControl.DisplayList.Count)
            {
                posY = shopItem.transform.parent.localPosition.y;
                itemHeight = shopItem.Box.transform.localScale.y;
                var data = PackageStoreControl.DisplayList[index];
                popupParams.itemPath = new TexturePath(data.ProductImageDownloadPath);
                if (!UserControl.AvaliableBeginnerProducts.Contains(data.Code))
                {
                    popupParams.isEnabled = false;
                }
                shopItem.IsVisible = true;
                shopItem.Refresh(popupParams);
            }
        }

        /// <summary>
        /// Background height = top offset + |posY| + item height + bottom padding, with a minimum
        /// of 590; the drag area is 50 taller. Example: posY -300 and height 120 give
        /// 219+300+120+40 = 679, so the drag area is 729. With no visible slot, 259 is raised to
        /// 590 and the drag area becomes 640.
        /// </summary>
        private void ResetScaleBg(float posY, float itemHeight)
        {
            if (posY < 0)
            {
                posY *= -1;
            }
            Vector3 bgScale = Bg.transform.localScale;
            Vector3 dragAreaScale = DraggableArea.transform.localScale;
            float addSize = bgStartY + posY + itemHeight + bgEndHeidht;
            addSize = (addSize < 590f) ? 590f : addSize;
            bgScale.y = addSize;
            dragAreaScale.y = bgScale.y + 50;
            Bg.transform.localScale = bgScale;
            DraggableArea.transform.localScale = dragAreaScale;
            // Called after both scales are set, so the panel is reset against the new sizes.
            DraggablePanel.ResetPosition();
        }

        /// <summary>
        /// The tapped button's name is parsed as a TYPE value. A non-numeric name throws
        /// FormatException; a number beyond Menus throws when SelectedMenu indexes the list.
        /// </summary>
        private void OnMenu(GameObject go)
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            int type = int.Parse(go.name);
            SetState((TYPE)type);
        }

        /// <summary>
        /// Sets the message and special flags for a price. Channel payment exists unless IsExist is
        /// 2; message payment exists unless it is 1. With only the SDK route, both flags are false.
        /// With only the message route, message is true, and a missing SIM is just logged. With
        /// both routes, special is true only when a SIM is present and the price is at or under
        /// LimitedPrice.
        /// </summary>
        public static void getPurchaseInfo(ref bool message, ref bool special, double price)
        {
            bool purchase1stResult = IsHasChannelPurchase();

            bool purchase2stResult = IsHasMessagePurchase();

            bool isSIM = isHasSIM();

            // The price is truncated to int before comparison; for example, 6.99 is compared as 6.
            bool isLessPrice = isLessThanLimitedPrice((int)price);

            ShopPopup.PurchaseType result = ShopPopup.PurchaseType.BOTH;

            // Both routes available keeps BOTH.
            if (purchase1stResult == true && purchase2stResult == true)
            {
            }
            else
            {
                if (purchase1stResult == true)
                {
                    result = PurchaseType.ONLY_SDK;
                }
                else if (purchase2stResult == true)
                {
                    result = PurchaseType.ONLY_MESSAGE;
                }
                else
                {
                    // Reached only when both helpers report false. The early return leaves the ref
                    // flags with whatever values the caller passed in.
                    Debug.LogError("invalid purchase type");
                    return;
                }
            }

            if (result == PurchaseType.ONLY_SDK)
            {
                message = false;
                special = false;
            }
            else if (result == PurchaseType.ONLY_MESSAGE)
            {
                if (!isSIM)
                {
                    Debug.Log("only message purchase but no sim");
                }
                message = true;
                special = false;
            }
            else
            {
                if (!isSIM)
                {
                    message = false;
                    special = false;
                }
                else
                {
                    if (!isLessPrice)
                    {
                        message = false;
                        special = false;
                    }
                    else
                    {
                        special = true;
                        message = false;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the SIM type reported by the plugin against the billing data. For the one listed
        /// channel id, only "EDITON_CMGC" passes. Otherwise each of the three known SIM types
        /// passes unless IsExist is in its excluded set: 1 for CMGC, 1 or 3 for CU, 1 or 4 for
        /// EGAME. Any other SIM type fails.
        /// </summary>
        public static bool matchSIMPurchase()
        {
            BillingSystemControl.Data data = StoreControl.GetBillingSystem;
            short iPayType = data.IsExist;

            String simType = sdkplugin.PluginBridge.getSIMType();

            Debug.Log("SIM TYPE " + simType);
            String channeID = sdkplugin.PluginBridge.getChannelId();
            if (channeID == "000013")
            {
                if (simType == "EDITON_CMGC")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            if (simType == "EDITON_CMGC")
            {
                if (iPayType == 1)
                {
                    return false;
                }
                else
                    return true;
            }
            else if (simType == "EDITON_CU")
            {
                if (iPayType == 1 || iPayType == 3)
                {
                    return false;
                }
                else
                    return true;
            }
            else if (simType == "EDITON_EGAME")
            {
                if (iPayType == 1 || iPayType == 4)
                {
                    return false;
                }
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// False only when IsExist is 2. Every other value, including unexpected ones, counts as
        /// having channel payment.
        /// </summary>
        private static bool IsHasChannelPurchase()
        {
            BillingSystemControl.Data data = StoreControl.GetBillingSystem;
            short iPayType = data.IsExist;
            Debug.Log("PAYTYPE:" + iPayType);

            if (iPayType == 2)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// False only when IsExist is 1.
        /// </summary>
        private static bool IsHasMessagePurchase()
        {
            BillingSystemControl.Data data = StoreControl.GetBillingSystem;
            short iPayType = data.IsExist;
            Debug.Log("PAYTYPE:" + iPayType);

            if (iPayType == 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Inclusive: a price equal to LimitedPrice counts as within the limit.
        /// </summary>
        private static bool isLessThanLimitedPrice(int price) 
        {
            BillingSystemControl.Data data = StoreControl.GetBillingSystem;

            if (price <= data.LimitedPrice)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Treats the plugin reporting no SMS as having no SIM.
        /// </summary>
        private static bool isHasSIM()
        {
            return !sdkplugin.PluginBridge.getSMSIsNull();
        }

        /// <summary>
        /// The button's name is the slot index. Out-of-range or empty slots are ignored. The shop
        /// hides while the small product image preloads, then the confirmation popup opens. On OK,
        /// PaymentType 1 or 2 is checked against diamonds and 3 or 4 against rhythm points before
        /// the server call; other payment types go straight to BuyRecommend.
        /// </summary>
        private void OnBuyRecommend(GameObject go)
        {
            int index = int.Parse(go.name);
            if (RecommendStoreControl.DisplayList.Count <= index)
                return;

            var data = RecommendStoreControl.DisplayList[index];
            if (data == null)
                return;

            SoundFx.Play(AssetControl.SOUND_SELECT);

            var list = new List<WWWFile.DownloadPath>();
            AssetControl.AddPathSafe(list, data.ProductSmallImageDownloadPath);

            // Hidden here. Every later path shows it again, either through a result popup's
            // callback or on cancel.
            Hide();

            LoadingIndicator.Active();
            AssetControl.PreloadTexture(list, delegate
            {
                LoadingIndicator.Complete();

                ShopBuyPopup.Params param = CreateParams(index, data.ProductSmallImageDownloadPath);
                // Lets the confirmation popup open this item's description. The notice runs the
                // popup-supplied callback when it closes, so the buy popup can resume.
                param.descriptionCallback = delegate(Action callback)
                {
                    SoundFx.Play(AssetControl.SOUND_SELECT);
                    Hide();
                    OpenRecommendDescriptionPopup(data.Description, delegate
                    {
                        if (callback != null)
                            callback();
                    });
                };
                Popup.Open("Popup_Shop_Buy", param, delegate (Popup pop, Popup.Result btn)
                {
                    if (btn.isOk)
                    {
                        if (data.PaymentType == 1 || data.PaymentType == 2)
                        {
                            if (UserControl.Diamond < data.Price)
                            {
                                BuyFailedByCash();
                                return;
                            }
                        }
                        if (data.PaymentType == 3 || data.PaymentType == 4)
                        {
                            if (UserControl.RhythmPoint < data.Price)
                            {
                                BuyFailedByGold();
                                return;
                            }
                        }
                        // Built and then invoked at once.
                        Action goOK = delegate()
                        {
                            LoadingIndicator.Active();
                            StoreControl.BuyRecommend(data, delegate(StoreControl.RECOMMEND_RESULT result, List<ProvideControl.Data> list2)
                            {
                                LoadingIndicator.Complete();
                                switch (result)
                                {
                                case StoreControl.RECOMMEND_RESULT.Ok:
                                    // The reward display is cleared and refilled with the granted
                                    // items before it opens. BuySucceed runs only after the player
                                    // closes it.
                                    ProvideControl.Clear();
                                    ProvideControl.AddRewards(list2, string.Empty);
                                    string title = LocaleControl.GetString(120101001);
                                    string description = LocaleControl.GetString(120102001);
                                    string buttonText = LocaleControl.GetString(120104001);
                                    ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, title, description, buttonText, null));
                                    ProvideControl.Open(delegate()
                                    {
                                        BuySucceed();
                                    }, string.Empty);
                                    break;
                                case StoreControl.RECOMMEND_RESULT.CashShortage:
                                    BuyFailedByCash();
                                    break;
                                case StoreControl.RECOMMEND_RESULT.GoldShortage:
                                    BuyFailedByGold();
                                    break;
                                case StoreControl.RECOMMEND_RESULT.ItemUpdate:
                                    BuyFailedByItemUpdate();
                                    break;
                                default:
                                    // For unknown results, the recommend list is rebuilt only
                                    // after the failure popup closes and the shop is shown again,
                                    // because the list may be stale.
                                    BuyFailedByExcept(delegate()
                                    {
                                        RecommendStoreControl.UpdateDisplayList();
                                        SetCurrentState();
                                    });
                                    break;
                                }
                            });
                        };
                        goOK();
                    }
                    else
                    {
                        Show();
                    }
                });
            });
        }

        /// <summary>
        /// The description button sits two levels under the slot, so the index is read from its
        /// grandparent's name. Entries without a description are ignored.
        /// </summary>
        private void OnRecommendDescription(GameObject go)
        {
            int index = int.Parse(go.transform.parent.parent.name);
            if (RecommendStoreControl.DisplayList.Count <= index)
                return;

            var data = RecommendStoreControl.DisplayList[index];
            if (data == null || string.IsNullOrEmpty(data.Description))
                return;

            SoundFx.Play(AssetControl.SOUND_SELECT);

            Hide();

            OpenRecommendDescriptionPopup(data.Description, delegate
            {
                Show();
            });
        }

        private void OpenRecommendDescriptionPopup(string text, Action callback)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(63201001);
            param.title = LocaleControl.GetString(63202001);
            // The description holds a numeric locale id. A non-numeric value throws
            // FormatException here.
            param.message = LocaleControl.GetString(int.Parse(text));
            param.btnOkText = LocaleControl.GetString(63204001);
            Popup.Open("Popup_Notice_1Btn", param, delegate (Popup pop, Popup.Result btn)
            {
                if (callback != null)
                    callback();
            });
        }

        /// <summary>
        /// Diamond purchase. getPurchaseInfo works out message and special for the price, and
        /// special goes to the confirmation popup. On OK, the player's choice of message purchase
        /// wins; otherwise special forces false, and if special is off the computed message flag is
        /// used. The flag is sent as "1" or "0".
        /// </summary>
        private void OnBuyCash(GameObject go)
        {
            int index = int.Parse(go.name);
            if (DiamondStoreControl.DisplayList.Count <= index)
                return;

            var data = DiamondStoreControl.DisplayList[index];
            if (data == null)
                return;

            SoundFx.Play(AssetControl.SOUND_SELECT);

            var list = new List<WWWFile.DownloadPath>();
            AssetControl.AddPathSafe(list, data.ProductImageDownloadPath);

            Hide();
            LoadingIndicator.Active();

			AssetControl.PreloadTexture(list, delegate
			{
				LoadingIndicator.Complete();
			
				ShopBuyPopup.Params param = CreateParams(index, data.ProductImageDownloadPath);
				param.isFirstPurchase = data.IsFirstPurchase;
				bool message = false;
				bool special = false;
				ShopPopup.getPurchaseInfo(ref message, ref special, data.Price);
				param.special = special;
			    
				Popup.Open("Popup_Shop_Buy", param, delegate(Popup pop, Popup.Result btn)
				{
					if (btn.isOk)
					{
						// A plain `as` cast. If the popup's OK result is not a
						// ShopBuyPopup.Result, the next line throws NullReferenceException.
						ShopBuyPopup.Result result = btn as ShopBuyPopup.Result;
						LoadingIndicator.Active();
					
						if (result.isMessagePurchase)
						{
							StoreControl.IsMessagePurchase = true;
						}
						else
						{
							if (special)
							{
								StoreControl.IsMessagePurchase = false;
							}
							else
							{
								StoreControl.IsMessagePurchase = message;
							}
						}
					
						// Example: special true and no message choice by the player gives "0".
						string isMessagePurchase = StoreControl.IsMessagePurchase ? "1" : "0";
						StoreControl.BuyDiamond(data, isMessagePurchase, delegate (StoreControl.IAP_RESULT result2, List<ProvideControl.Data> list2)
						{
							// The first-purchase mark is cleared only on success. BuySucceed then
							// redraws the Cash tab, so the mark disappears.
							if (result2 == StoreControl.IAP_RESULT.Ok)
							{
								data.IsFirstPurchase = false;
							}
							OnBuyIAPResult(result2, list2);
						});
					}
					else
					{
						Show();
					}
				});
			});
        }

        /// <summary>
        /// Same flow as OnBuyCash, for the rhythm point (Gold) store. The first-purchase flag is
        /// cleared on success.
        /// </summary>
        private void OnBuyGold(GameObject go)
        {
            int index = int.Parse(go.name);
            if (RhythmPointStoreControl.DisplayList.Count <= index)
                return;

            var data = RhythmPointStoreControl.DisplayList[index];
            if (data == null)
                return;

            SoundFx.Play(AssetControl.SOUND_SELECT);

            var list = new List<WWWFile.DownloadPath>();
            AssetControl.AddPathSafe(list, data.ProductImageDownloadPath);

            Hide();
            LoadingIndicator.Active();

			AssetControl.PreloadTexture(list, delegate
			{
				LoadingIndicator.Complete();
			
				ShopBuyPopup.Params param = CreateParams(index, data.ProductImageDownloadPath);
				param.isFirstPurchase = data.IsFirstPurchase;
				bool message = false;
				bool special = false;
				ShopPopup.getPurchaseInfo(ref message, ref special, data.Price);
				param.special = special;
			    
				Popup.Open("Popup_Shop_Buy", param, delegate(Popup pop, Popup.Result btn)
				{
					if (btn.isOk)
					{
						ShopBuyPopup.Result result = btn as ShopBuyPopup.Result;
						LoadingIndicator.Active();
					
						if (result.isMessagePurchase)
						{
							StoreControl.IsMessagePurchase = true;
						}
						else
						{
							if (special)
							{
								StoreControl.IsMessagePurchase = false;
							}
							else
							{
								StoreControl.IsMessagePurchase = message;
							}
						}
					
						string isMessagePurchase =StoreControl.IsMessagePurchase? "1" : "0";
						StoreControl.BuyGold(data, isMessagePurchase, delegate (StoreControl.IAP_RESULT result2, List<ProvideControl.Data> list2)
						{
							if (result2 == StoreControl.IAP_RESULT.Ok)
							{
								data.IsFirstPurchase = false;
							}
							OnBuyIAPResult(result2, list2);
						});
					}
					else
					{
						Show();
					}
				});
			});
        }

        /// <summary>
        /// Same payment-route logic as the other paid purchases, for headphone (Ticket) products.
        /// There is no first-purchase handling, and results go straight to OnBuyIAPResult.
        /// </summary>
        private void OnBuyTicket(GameObject go)
        {
            int index = int.Parse(go.name);
            if (HeadphoneStoreControl.DisplayList.Count <= index)
                return;

            var data = HeadphoneStoreControl.DisplayList[index];
            if (data == null)
                return;

            SoundFx.Play(AssetControl.SOUND_SELECT);

            var list = new List<WWWFile.DownloadPath>();
            AssetControl.AddPathSafe(list, data.ProductImageDownloadPath);

            Hide();
            LoadingIndicator.Active();

            AssetControl.PreloadTexture(list, delegate
            {
                LoadingIndicator.Complete();

                ShopBuyPopup.Params param = CreateParams(index, data.ProductImageDownloadPath);

				bool message = false;
				bool special = false;
				ShopPopup.getPurchaseInfo(ref message, ref special, data.Price);
				param.special = special;
			    
                Popup.Open("Popup_Shop_Buy", param, delegate (Popup pop, Popup.Result btn)
                {
                    if (btn.isOk)
                    {
                        ShopBuyPopup.Result result = btn as ShopBuyPopup.Result;
                        LoadingIndicator.Active();
                        if (result.isMessagePurchase)
                        {
                            StoreControl.IsMessagePurchase = true;
                        }
                        else
                        {
							if (special)
							{
								StoreControl.IsMessagePurchase = false;
							}
							else
							{
								StoreControl.IsMessagePurchase = message;
							}
						}
						string isMessagePurchase = StoreControl.IsMessagePurchase ? "1" : "0";
                        StoreControl.BuyHeadphone(data, isMessagePurchase, OnBuyIAPResult);
                    }
                    else
                    {
                        Show();
                    }
                });
            });
        }

        /// <summary>
        /// Card pack purchase. The popup gets the same packIndex mapping as RefreshCardpack. On OK,
        /// the tutorial case is handled first, then inventory room, then the local currency check,
        /// then the server call.
        /// </summary>
        private void OnBuyCardPack(GameObject go)
        {
            int index = int.Parse(go.name);
            if (CardStoreControl.DisplayList.Count <= index)
                return;

            var data = CardStoreControl.DisplayList[index];
            if (data == null)
                return;

            SoundFx.Play(AssetControl.SOUND_SELECT);

            var list = new List<WWWFile.DownloadPath>();
            AssetControl.AddPathSafe(list, data.ProductImageDownloadPath);

            Hide();
            LoadingIndicator.Active();

            AssetControl.PreloadTexture(list, delegate
            {
                LoadingIndicator.Complete();

                ShopBuyPopup.Params param = CreateParams(index, data.ProductImageDownloadPath);
                param.isCardPack = true;
                switch (data.PaymentType)
                {
                    case ItemCategory.CARD_PACK_NORMAL:
                        param.isNormal = true;
                        switch (data.Index)
                        {
                            case 0:
                                param.packIndex = 0;
                                break;

                            case 1:
                                param.packIndex = 1;
                                break;
                        }
                        break;

                    case ItemCategory.CARD_PACK_PREMIUM:
                        param.isNormal = false;
                        switch (data.Index)
                        {
                            case 2:
                                param.packIndex = 3;
                                break;

                            case 3:
                                param.packIndex = 4;
                                break;
                        }
                        break;
                }
                Popup.Open("Popup_Shop_Buy", param, delegate (Popup pop, Popup.Result btn)
                {
                    if (btn.isOk)
                    {
                        // The tutorial's normal packs, one and then ten, are given by its steps.
                        if (data.PaymentType == ItemCategory.CARD_PACK_NORMAL
                            && (TutorialControl.Step == TutorialStep.GET_GOLD && data.Quantity == 1
                            || TutorialControl.Step == TutorialStep.BOA_ONLY_ONE_COMPLETE_1 && data.Quantity == 10))
                        {
                            // This path neither completes the loading indicator nor shows the shop
                            // here; it hands control to TutorialControl.NextState and skips
                            // BuyCardPack.
                            LoadingIndicator.Active();
                            TutorialControl.NextState(TutorialControl.StoreByResult);
                            return;
                        }
                        // Bonus cards count toward room. Example: max 100 and 95 owned with
                        // quantity 10 plus bonus 1 gives 106, which exceeds 100, so the
                        // inventory-full popup opens and then switches to the InvenExpand tab.
                        int purchaseQuantity = data.Quantity + data.BonusQuantity;
                        if (UserControl.CardInvenMaxCount < InventoryControl.CardMap.Count + purchaseQuantity)
                        {
                            BuyFailedByInvenFull();
                        }
                        else
                        {
                            // Premium packs are paid with diamonds and normal packs with rhythm
                            // points. A shortage opens the matching popup, which then switches to
                            // that currency's tab.
                            if (data.PaymentType == ItemCategory.CARD_PACK_PREMIUM)
                            {
                                if (UserControl.Diamond < data.Price)
                                {
                                    BuyFailedByCash();
                                    return;
                                }
                            }
                            if (data.PaymentType == ItemCategory.CARD_PACK_NORMAL)
                            {
                                if (UserControl.RhythmPoint < data.Price)
                                {
                                    BuyFailedByGold();
                                    return;
                                }
                            }

                            LoadingIndicator.Active();
                            StoreControl.BuyCardPack(data, delegate(StoreControl.CARDPACK_RESULT result, List<ProvideControl.Data> list2)
                            {
                                LoadingIndicator.Complete();
                                switch (result)
                                {
                                case StoreControl.CARDPACK_RESULT.Ok:
                                    ProvideControl.Clear();
                                    ProvideControl.AddRewards(list2, string.Empty);
                                    string title = LocaleControl.GetString(120101001);
                                    string description = LocaleControl.GetString(120102001);
                                    string buttonText = LocaleControl.GetString(120104001);
                                    ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.Card, title, description, buttonText, null));
                                    ProvideControl.Open(delegate()
                                    {
                                        BuySucceed();
                                    }, string.Empty);
                                    break;
                                case StoreControl.CARDPACK_RESULT.CashShortage:
                                    BuyFailedByCash();
                                    break;
                                case StoreControl.CARDPACK_RESULT.GoldShortage:
                                    BuyFailedByGold();
                                    break;
                                default:
                                    BuyFailedByExcept();
                                    break;
                                }
                            });
                        }
                    }
                    else
                    {
                        Show();
                    }
                });
            });
        }

        /// <summary>
        /// The button index feeds only CreateParams; the product comes from the user's expansion
        /// count. A count of exactly 100 uses First and shows the fixed max text in place of a
        /// price. Otherwise Find picks the tier, and a null result returns silently.
        /// </summary>
        private void OnBuyInvenExpand(GameObject go)
        {
            int index = int.Parse(go.name);
            bool isPriceMax = false;
            CardInvenExpandStoreControl.Data data;
            if (UserControl.CardInvenExpandCount == 100)
            {
                isPriceMax = true;
                data = CardInvenExpandStoreControl.First;
            }
            else
            {
                data = CardInvenExpandStoreControl.Find(UserControl.CardInvenExpandCount);
            }
            if (data == null)
                return;

            SoundFx.Play(AssetControl.SOUND_SELECT);

            var list = new List<WWWFile.DownloadPath>();
            AssetControl.AddPathSafe(list, data.ProductSmallImageDownloadPath);

            Hide();
            LoadingIndicator.Active();

            AssetControl.PreloadTexture(list, delegate
            {
                LoadingIndicator.Complete();

                ShopBuyPopup.Params param = CreateParams(index, data.ProductSmallImageDownloadPath);
                if (!isPriceMax)
                {
                    param.isPriceMax = false;
                    param.price = data.Price.ToCommaSeparatedString();
                }
                else
                {
                    param.isPriceMax = true;
                    param.price = LocaleControl.GetString(60103001);
                }
                Popup.Open("Popup_Shop_Buy", param, delegate (Popup pop, Popup.Result btn)
                {
                    if (btn.isOk)
                    {
                        // Checks the new capacity against the expansion limit. Example: limit 300,
                        // current 290, quantity 20 with no bonus gives 310, so the max-expansion
                        // popup opens.
                        int purchaseQuantity = data.Quantity + data.BonusQuantity;
                        if (UserControl.MaxCardInvenExpandCount < UserControl.CardInvenMaxCount + purchaseQuantity)
                        {
                            BuyFailedByMaxCardInvenExpand();
                        }
                        else
                        {
                            if (data.PaymentType == ItemCategory.CARD_INVENTORY_EXPAND)
                            {
                                if (UserControl.Diamond < data.Price)
                                {
                                    BuyFailedByCash();
                                    return;
                                }
                            }

                            LoadingIndicator.Active();
                            StoreControl.BuyCardInvenExpand(data, delegate(StoreControl.CARDINVEN_RESULT result)
                            {
                                LoadingIndicator.Complete();
                                switch (result)
                                {
                                case StoreControl.CARDINVEN_RESULT.Ok:
                                    // Redraws the tab so the next tier's price appears; BuySucceed
                                    // does not redraw InvenExpand itself.
                                    SetCurrentState();
                                    BuySucceed();
                                    break;
                                case StoreControl.CARDINVEN_RESULT.Except:
                                default:
                                    BuyFailedByExcept();
                                    break;
                                }
                            });
                        }
                    }
                    else
                    {
                        Show();
                    }
                });
            });
        }

        /// <summary>
        /// Subscription purchase with the shared payment-route logic. Results go through
        /// OnBuySubscribe, which refreshes subscription status before the outcome is shown.
        /// </summary>
        private void OnBuyMonthly(GameObject go)
        {
            int index = int.Parse(go.name);
            if (MonthlyFeeStoreControl.DisplayList.Count <= index)
                return;

            var data = MonthlyFeeStoreControl.DisplayList[index];
            if (data == null)
                return;

            SoundFx.Play(AssetControl.SOUND_SELECT);

            var list = new List<WWWFile.DownloadPath>();
            AssetControl.AddPathSafe(list, data.ProductSmallImageDownloadPath);

            Hide();
            LoadingIndicator.Active();

			AssetControl.PreloadTexture(list, delegate
			{
				LoadingIndicator.Complete();
			
				ShopBuyPopup.Params param = CreateParams(index, data.ProductSmallImageDownloadPath);
				bool message = false;
				bool special = false;
				ShopPopup.getPurchaseInfo(ref message, ref special, data.Price);
				param.special = special;
			    
				Popup.Open("Popup_Shop_Buy", param, delegate(Popup pop, Popup.Result btn)
				{
					if (btn.isOk)
					{
						ShopBuyPopup.Result result = btn as ShopBuyPopup.Result;
						LoadingIndicator.Active();
						if (result.isMessagePurchase)
						{
							StoreControl.IsMessagePurchase = true;
						}
						else
						{
							if (special)
							{
								StoreControl.IsMessagePurchase = false;
							}
							else
							{
								StoreControl.IsMessagePurchase = message;
							}
						}
						string isMessagePurchase = StoreControl.IsMessagePurchase ? "1" : "0";
						StoreControl.BuySubscribe(data, isMessagePurchase, OnBuySubscribe);
					}
					else
					{
						Show();
					}
				});
			});
        }

        /// <summary>
        /// Beginner package purchase with the shared payment-route logic. Results go straight to
        /// OnBuyIAPResult.
        /// </summary>
        private void OnBuyPackage(GameObject go)
        {
            int index = int.Parse(go.name);
            if (PackageStoreControl.DisplayList.Count <= index)
                return;

            var data = PackageStoreControl.DisplayList[index];
            if (data == null)
                return;

            SoundFx.Play(AssetControl.SOUND_SELECT);

            var list = new List<WWWFile.DownloadPath>();
            AssetControl.AddPathSafe(list, data.ProductSmallImageDownloadPath);

            Hide();
            LoadingIndicator.Active();

            AssetControl.PreloadTexture(list, delegate
            {
                LoadingIndicator.Complete();

                ShopBuyPopup.Params param = CreateParams(index, data.ProductSmallImageDownloadPath);
				
				bool message = false;
				bool special = false;
				ShopPopup.getPurchaseInfo(ref message, ref special, data.Price);
				param.special = special;
                Popup.Open("Popup_Shop_Buy", param, delegate (Popup pop, Popup.Result btn)
                {
                    if (btn.isOk)
                    {
                        ShopBuyPopup.Result result = btn as ShopBuyPopup.Result;
                        LoadingIndicator.Active();
                        if (result.isMessagePurchase)
                        {
                            StoreControl.IsMessagePurchase = true;
                        }
                        else
                        {
							if (special)
							{
								StoreControl.IsMessagePurchase = false;
							}
							else
							{
								StoreControl.IsMessagePurchase = message;
							}
						}
						string isMessagePurchase = StoreControl.IsMessagePurchase ? "1" : "0";
                        StoreControl.BuyBeginnerPackage(data, isMessagePurchase, OnBuyIAPResult);
                    }
                    else
                    {
                        Show();
                    }
                });
            });
        }

        /// <summary>
        /// Completes the loading indicator, then routes the result. Ok opens the reward display
        /// when a list is given, and otherwise goes straight to success. Market, SIM and cancel
        /// failures open their popups and then show the shop. Skip only shows the shop. Already
        /// opens the restart popup and does not show the shop here. AccountExpired logs out when
        /// the session popup confirms.
        /// </summary>
        private void OnBuyIAPResult(StoreControl.IAP_RESULT result, List<ProvideControl.Data> list)
        {
            LoadingIndicator.Complete();
            switch (result)
            {
                case StoreControl.IAP_RESULT.Ok:
                    if (list != null)
                    {
                        ProvideControl.Clear();
                        ProvideControl.AddRewards(list, string.Empty);
                        string title = LocaleControl.GetString(60201001);
                        string description = LocaleControl.GetString(60202001);
                        string buttonText = LocaleControl.GetString(60204001);
                        ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, title, description, buttonText, null));
                        ProvideControl.Open(delegate()
                        {
                            BuySucceed();
                        }, string.Empty);
                    }
                    else
                    {
                        BuySucceed();
                    }
                    break;

                case StoreControl.IAP_RESULT.SimNotMatch:
                    ViewControl.OpenIapSimNotMatchPopup(delegate { Show(); });
                    break;

                case StoreControl.IAP_RESULT.Cancel:
                    ViewControl.OpenBuyFailedByCanceledPopup(delegate { Show(); });
                    break;

                case StoreControl.IAP_RESULT.Fail:
                    ViewControl.OpenBuyFailedByIAPMarketPopup(delegate { Show(); });
                    break;

                case StoreControl.IAP_RESULT.FailFromChannel:
                    ViewControl.OpenBuyFailedByIAPMarketPopup(delegate { Show(); });
                    break;

                case StoreControl.IAP_RESULT.Skip:
                    Show();
                    break;

                case StoreControl.IAP_RESULT.Already:
                    ViewControl.OpenRestartWithAlreadyPurchase();
                    break;

                case StoreControl.IAP_RESULT.AccountExpired:
                    ViewControl.OpenLoginSessionExpiredPopup(StoreControl.AccountExpiredCode, delegate ()
                    {
                        LoginControl.Logout();
                    }, null);
                    break;

                default:
                    BuyFailedByExcept();
                    break;
            }
        }

        /// <summary>
        /// On Ok, the subscription status is fetched again before the result is reported, so
        /// BuySucceed's redraw sees the updated subscription flags. The indicator is reactivated
        /// for that fetch and completed by OnBuyIAPResult or the Except branch. Other results go
        /// straight to OnBuyIAPResult.
        /// </summary>
        private void OnBuySubscribe(StoreControl.IAP_RESULT result, List<ProvideControl.Data> list)
        {
            LoadingIndicator.Complete();
            switch (result)
            {
                case StoreControl.IAP_RESULT.Ok:
                    {
                        LoadingIndicator.Active();
                        UserControl.GetSubscribeStatus(true, delegate (UserControl.GET_SUBSCRIBE_STATUS_RESULT r2)
                        {
                            switch (r2)
                            {
                                case UserControl.GET_SUBSCRIBE_STATUS_RESULT.Ok:
                                    OnBuyIAPResult(result, list);
                                    break;
                                case UserControl.GET_SUBSCRIBE_STATUS_RESULT.Except:
                                    LoadingIndicator.Complete();
                                    BuyFailedByExcept();
                                    break;
                            }
                        });
                    }
                    break;

                default:
                    OnBuyIAPResult(result, list);
                    break;
            }
        }

        /// <summary>
        /// Confirmation popup settings shared by every buy flow. The message area is 169 tall for
        /// the Recommend, InvenExpand and Package tabs and 139 otherwise. The close button reuses
        /// the cancel text.
        /// </summary>
        private ShopBuyPopup.Params CreateParams(int index, WWWFile.DownloadPath downloadPath)
        {
            ShopBuyPopup.Params param = new ShopBuyPopup.Params();
            param.icon = LocaleControl.GetString(62701001);
            param.title = LocaleControl.GetString(62702001);
            param.message = LocaleControl.GetString(62703001);
            param.btnOkText = LocaleControl.GetString(62704001);
            param.btnCancelText = LocaleControl.GetString(62704002);
            param.messageHeight = (Type == TYPE.Recommend || Type == TYPE.InvenExpand || Type == TYPE.Package)
            ? 169 : 139;
            param.itemPath = new TexturePath(downloadPath);
            param.messageText = LocaleControl.GetString(127103001);
            param.otherText = LocaleControl.GetString(127103002);
            param.closeText = param.btnCancelText;
            return param;
        }

        /// <summary>
        /// Redraws only the tabs whose slots depend on purchase state: Cash, Gold, MonthlyFree and
        /// Package. The shop is shown again once the success popup closes.
        /// </summary>
        private void BuySucceed()
        {
            switch (Type)
            {
                case TYPE.Cash:
                case TYPE.Gold:
                case TYPE.MonthlyFree:
                case TYPE.Package:
                    SetCurrentState();
                    break;
            }
            ViewControl.OpenBuySucceedPopup(delegate
            {
                Show();
            });
        }

        /// <summary>
        /// After the diamond-shortage popup closes, shows the shop and switches to the Cash tab.
        /// </summary>
        private void BuyFailedByCash()
        {
            ViewControl.OpenCashShortagePopup(delegate
            {
                Show();
                SetState(TYPE.Cash);
            });
        }

        /// <summary>
        /// After the rhythm-point shortage popup closes, shows the shop and switches to the Gold
        /// tab.
        /// </summary>
        private void BuyFailedByGold()
        {
            ViewControl.OpenGoldShortagePopup(delegate
            {
                Show();
                SetState(TYPE.Gold);
            });
        }

        /// <summary>
        /// After the inventory-full popup closes, shows the shop and switches to the InvenExpand
        /// tab.
        /// </summary>
        private void BuyFailedByInvenFull()
        {
            ViewControl.OpenBuyFailedByInvenFullPopup(delegate
            {
                Show();
                SetState(TYPE.InvenExpand);
            });
        }

        /// <summary>
        /// After the expansion-limit popup closes, shows the shop and keeps the current tab.
        /// </summary>
        private void BuyFailedByMaxCardInvenExpand()
        {
            ViewControl.OpenBuyFailedByMaxCardInvenExpandPopup(delegate
            {
                Show();
            });
        }

        private void BuyFailedByItemUpdate()
        {
            ViewControl.OpenItemUpdatePopup(delegate
            {
                Show();
            });
        }

        /// <summary>
        /// Shows the market failure popup with the given message, then shows the shop when it
        /// closes.
        /// </summary>
        private void BuyFailedByIAPMarketWithMessage(string message)
        {
            ViewControl.OpenBuyFailedByIAPMarketWithMessagePopup(message, delegate
            {
                Show();
            });
        }

        /// <summary>
        /// The optional callback runs after the shop is shown again; the recommend flow uses it to
        /// rebuild its list.
        /// </summary>
        private void BuyFailedByExcept(Action callback = null)
        {
            ViewControl.OpenBuyFailedByExceptPopup(delegate
            {
                Show();
                if(callback!=null)
                    callback();
            });
        }

        /// <summary>
        /// Opens a two-button notice over the hidden shop. OK passes a locale string to the
        /// plugin's callPhone. The shop is shown again on either button.
        /// </summary>
        private void OnSupport(GameObject go)
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(40701001);
            param.title = LocaleControl.GetString(40702001);
            param.message = LocaleControl.GetString(40703001);
            param.btnOkText = LocaleControl.GetString(40704001);
            param.btnCancelText = LocaleControl.GetString(40704002);
            Hide();
            Popup.Open("Popup_Notice_2Btn", param, delegate(Popup pop, Popup.Result btn)
            {
                if (btn.isOk)
                {
                    sdkplugin.PluginBridge.callPhone(LocaleControl.GetString(40705001));
                }
                Show();
            });
        }
    }
}
