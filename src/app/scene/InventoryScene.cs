using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.control.external;
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.view.main;
using com.quaretra.superstar.client;
using com.quaretra.superstar.client.storage;

namespace com.quaretra.superstar.app.scene
{
    /// <summary>
    /// Drives InventoryView: the groups, a page each with the cards equipped for their members,
    /// the cards held in the order chosen, and the selected card's details with equip, sell and
    /// intensify.
    /// </summary>
    public class InventoryScene : Scene
    {
        public enum STATE
        {
            Default,
            Info,
            Main,
            Equip,
            Intensify,
        }

        /// <summary>
        /// The card orders, as the buttons of the sort menu are.
        /// </summary>
        public enum SORT
        {
            Group,
            Newest,
            HighGrade,
            LowGrade,
        }

        private InventoryView MainView;

        /// <summary>
        /// The groups of the table with their members' equipped cards, in order: one page each.
        /// </summary>
        private List<InventoryControl.GroupItem> Groups = new List<InventoryControl.GroupItem>();
        private int Page;

        private SORT Sort = SORT.Newest;
        private List<InventoryControl.CardItem> Cards = new List<InventoryControl.CardItem>();

        private InventoryControl.CardItem SelectedCard;
        private List<InventoryControl.CardItem> Materials = new List<InventoryControl.CardItem>();

        protected override void OnOpen()
        {
            Capabilities.Add("user-info", string.Empty);

            MainView = MainViewComponent as InventoryView;
            MainView.AddEvent(InventoryView.EVENT.SortSwitch, (evt, go) => { MainView.Sort.Switch(); });
            MainView.AddEvent(InventoryView.EVENT.SortGroup, (evt, go) => { OnSort(SORT.Group); });
            MainView.AddEvent(InventoryView.EVENT.SortNewest, (evt, go) => { OnSort(SORT.Newest); });
            MainView.AddEvent(InventoryView.EVENT.SortHighGrade, (evt, go) => { OnSort(SORT.HighGrade); });
            MainView.AddEvent(InventoryView.EVENT.SortLowGrade, (evt, go) => { OnSort(SORT.LowGrade); });
            MainView.AddEvent(InventoryView.EVENT.Shop, (evt, go) => { OnShop(); });
            MainView.AddEvent(InventoryView.EVENT.GroupArrowLeft, (evt, go) => { OnGroupArrow(-1); });
            MainView.AddEvent(InventoryView.EVENT.GroupArrowRight, (evt, go) => { OnGroupArrow(1); });
            MainView.AddEvent(InventoryView.EVENT.GroupCard, (evt, go) => { OnGroupCard(go); });
            MainView.AddEvent(InventoryView.EVENT.Card, (evt, go) => { OnCard(go); });
            MainView.AddEvent(InventoryView.EVENT.Sell, (evt, go) => { OnSell(); });
            MainView.AddEvent(InventoryView.EVENT.Intensify, (evt, go) => { SetStateIntensify(); });
            MainView.AddEvent(InventoryView.EVENT.Equip, (evt, go) => { SetStateEquip(); });
            MainView.AddEvent(InventoryView.EVENT.Unequip, (evt, go) => { OnUnequip(); });
            MainView.AddEvent(InventoryView.EVENT.ExecuteEquip, (evt, go) => { OnExecuteEquip(); });
            MainView.AddEvent(InventoryView.EVENT.MaterialCard, (evt, go) => { OnMaterialCard(go); });
            MainView.AddEvent(InventoryView.EVENT.Recommend, (evt, go) => { OnRecommend(); });
            MainView.AddEvent(InventoryView.EVENT.IntensifyTry, (evt, go) => { OnIntensifyTry(); });
            MainView.AddEvent(InventoryView.EVENT.WeChat, (evt, go) => { WeChatControl.SendImage(null); });
            MainView.GroupListPanel.OnEventUpdateData = OnGroupUpdateData;
            MainView.CardListPanel.OnEventUpdateData = OnCardUpdateData;

            MainView.BtnShop.Text = LocaleControl.GetString(30204002);
            MainView.SelectedCard.Theme.Init(LocaleControl.GetString(34101001));
            MainView.CardEquip.Theme.Init(LocaleControl.GetString(34101001));
            MainView.Sort.Select((int)Sort);

            RefreshLists();
            SetStateDefault();
            // The lobby left the indicator on for this scene.
            LoadingIndicator.Complete();
        }

        /// <summary>
        /// Takes the groups and cards held again, after a change.
        /// </summary>
        private void RefreshLists()
        {
            Groups = Storage<short, GroupControl.Data>.Values.Select(group => InventoryControl.FindToGroupItem(group.Code)).ToList();
            MainView.PageCount = Page + 1;
            MainView.PageMaxCount = Groups.Count;
            MainView.GroupListPanel.SetItemCount(Groups.Count, MainView.GroupListPanel.CalcCenterScrollPos(Page), true);
            RefreshCards();
        }

        private void RefreshCards()
        {
            // Newest first, and so within a place of the other orders, which keep the order they get.
            IEnumerable<InventoryControl.CardItem> cards = InventoryControl.CardMap.Values.OrderByDescending(card => card.Raw.objectID);
            switch (Sort)
            {
                case SORT.Group:
                    cards = cards.OrderBy(card => card.Card.GroupCode).ThenBy(card => Array.IndexOf(GroupControl.Find(card.Card.GroupCode).Artists, card.Card.ArtistCode)).ThenByDescending(card => card.Grade).ThenByDescending(card => card.Level);
                    break;
                case SORT.HighGrade:
                    cards = cards.OrderByDescending(card => card.Grade).ThenByDescending(card => card.Level);
                    break;
                case SORT.LowGrade:
                    cards = cards.OrderBy(card => card.Grade).ThenBy(card => card.Level);
                    break;
            }
            Cards = cards.ToList();
            MainView.CardCount = Cards.Count;
            MainView.CardMaxCount = UserControl.CardInvenMaxCount;
            MainView.CardListPanel.SetItemCount(Cards.Count, 0f, true);
        }

        private void OnGroupUpdateData(UIDraggableCircularPanel.OnEventUpdateDataParam e)
        {
            MainView.GroupObjectList[e.controlOriginalArrayIndex].Refresh(Groups[e.offsetIndex]);
        }

        private void OnCardUpdateData(UIDraggableCircularPanel.OnEventUpdateDataParam e)
        {
            MainView.CardObjectList[e.controlOriginalArrayIndex].Refresh(ViewControl.GetCardViewData(CardControl.SIZE.Small, Cards[e.offsetIndex]));
        }

        /// <summary>
        /// The group pages with the card list, or the empty look when no card is held.
        /// </summary>
        private void SetStateDefault()
        {
            SetState(STATE.Default);
            SelectedCard = null;
            MainView.HideInfo();
            MainView.ShowDefaultLayout();
            MainView.CardNone.gameObject.SetActive(Cards.Count == 0);
        }

        /// <summary>
        /// The selected card's details with Sell, Intensify and Equip; an equipped card is neither
        /// sold nor equipped again.
        /// </summary>
        private void SetStateInfo(InventoryControl.CardItem cardItem)
        {
            SetState(STATE.Info);
            SelectedCard = cardItem;
            MainView.HideInfo();
            MainView.ShowMainInfoLayout();
            MainView.BtnWechat.gameObject.SetActive(WeChatControl.IsOpened);
            MainView.SelectedCard.Refresh(cardItem, cardItem.Card.Artist);
            MainView.SelectedCard.Buttons.SetActive(true);
            MainView.SelectedCard.BtnSell.SetActive(!cardItem.Raw.isEquip);
            MainView.SelectedCard.BtnEquip.SetActive(!cardItem.Raw.isEquip);
            MainView.SelectedCard.BtnIntensify.SetActive(0 < InventoryControl.MaterialCount(cardItem));
        }

        /// <summary>
        /// A member's equipped card, which can be taken off.
        /// </summary>
        private void SetStateMain(InventoryControl.CardItem cardItem, ArtistControl.Data artist)
        {
            SetState(STATE.Main);
            SelectedCard = cardItem;
            MainView.HideInfo();
            MainView.BtnBack.gameObject.SetActive(true);
            MainView.CardMain.gameObject.SetActive(true);
            MainView.CardMain.Refresh(cardItem, artist);
            MainView.SetActiveBottom(true);
        }

        /// <summary>
        /// The selected card beside the card equipped in its member's slot now, if any.
        /// </summary>
        private void SetStateEquip()
        {
            SetState(STATE.Equip);
            MainView.HideInfo();
            MainView.ShowEquipLayout();
            MainView.SelectedCard.Buttons.SetActive(false);
            MainView.CardEquip.Refresh(InventoryControl.FindEquipped(SelectedCard.Card.ArtistCode), SelectedCard.Card.Artist);
        }

        /// <summary>
        /// Cards of the list are chosen as materials of the selected card.
        /// </summary>
        private void SetStateIntensify()
        {
            SetState(STATE.Intensify);
            Materials.Clear();
            MainView.HideInfo();
            MainView.ShowIntensifyLayout();
            MainView.SelectedCard.Buttons.SetActive(false);
            RefreshIntensify();
        }

        /// <summary>
        /// The materials chosen, and the card as a try with them would leave it: its ability
        /// with the rise.
        /// </summary>
        private void RefreshIntensify()
        {
            InventoryControl.CardItem intensified = InventoryControl.ToIntensified(SelectedCard, Materials.Count);
            bool isChosen = 0 < Materials.Count;
            MainView.CardIntensify.Refresh(Materials, InventoryControl.MaterialCount(SelectedCard), isChosen ? InvenCardInfo.ToName(intensified, SelectedCard.Card.Artist) : null);
            if (isChosen)
            {
                CardInfoAbility.Params p = ViewControl.GetAbilityInfoViewData(intensified);
                MainView.SelectedCard.Ability.Refresh(p, SelectedCard.Score, SelectedCard.Energy);
                MainView.SelectedCard.Ability.RefreshRise(p, intensified.Score - SelectedCard.Score, intensified.Energy - SelectedCard.Energy);
            }
            else
            {
                MainView.SelectedCard.Ability.Refresh(ViewControl.GetAbilityInfoViewData(SelectedCard));
            }
        }

        private void OnSort(SORT sort)
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            Sort = sort;
            MainView.Sort.Select((int)sort);
            RefreshCards();
        }

        /// <summary>
        /// Turns the page while the group list is still.
        /// </summary>
        private void OnGroupArrow(int step)
        {
            int page = Page + step;
            if (!MainView.IsGroupListStill || page < 0 || Groups.Count <= page)
            {
                return;
            }
            SoundFx.Play(AssetControl.SOUND_SELECT);
            Page = page;
            MainView.PageCount = Page + 1;
            MainView.GroupListPanel.SetAnimateScroll(MainView.GroupListPanel.CalcScrollBoundsDefault(MainView.GroupListPanel.CalcCenterScrollPos(Page)));
        }

        private void OnGroupCard(GameObject go)
        {
            if (!MainView.IsGroupListStill)
            {
                return;
            }
            SoundFx.Play(AssetControl.SOUND_SELECT);
            foreach (GroupObject groupObject in MainView.GroupObjectList)
            {
                int slot = Array.IndexOf(groupObject.Members, go.GetComponent<CardObject>());
                if (0 <= slot)
                {
                    SetStateMain(groupObject.Item.CardItemList[slot], groupObject.Item.Group.ArtistList[slot]);
                }
            }
        }

        /// <summary>
        /// A card of the list (while the list is still) is
        /// selected, or, while intensifying, chosen or put back as a material.
        /// </summary>
        private void OnCard(GameObject go)
        {
            if (!MainView.IsCardListStill)
            {
                return;
            }
            SoundFx.Play(AssetControl.SOUND_SELECT);
            // A shown item is named after its index in the list.
            InventoryControl.CardItem cardItem = Cards[int.Parse(go.name) - MainView.CardListPanel.ItemOffsetCount];
            if ((STATE)State != STATE.Intensify)
            {
                SetStateInfo(cardItem);
            }
            else if (Materials.Contains(cardItem))
            {
                Materials.Remove(cardItem);
                RefreshIntensify();
            }
            else if (IsMaterial(cardItem) && Materials.Count < InventoryControl.MaterialCount(SelectedCard))
            {
                Materials.Add(cardItem);
                RefreshIntensify();
            }
        }

        /// <summary>
        /// Any card but the one intensified and the equipped ones.
        /// </summary>
        private bool IsMaterial(InventoryControl.CardItem cardItem)
        {
            return cardItem != SelectedCard && !cardItem.Raw.isEquip;
        }

        private void OnMaterialCard(GameObject go)
        {
            int index = MainView.CardIntensify.Slots.IndexOf(go.GetComponent<CardObject>());
            if (index < Materials.Count)
            {
                SoundFx.Play(AssetControl.SOUND_SELECT);
                Materials.RemoveAt(index);
                RefreshIntensify();
            }
        }

        /// <summary>
        /// Fills the free slots with the weakest cards that can be materials.
        /// </summary>
        private void OnRecommend()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            int slotCount = InventoryControl.MaterialCount(SelectedCard);
            foreach (InventoryControl.CardItem cardItem in InventoryControl.CardMap.Values.OrderBy(card => card.StatSummary))
            {
                if (Materials.Count < slotCount && IsMaterial(cardItem) && !Materials.Contains(cardItem))
                {
                    Materials.Add(cardItem);
                }
            }
            RefreshIntensify();
        }

        private void OnIntensifyTry()
        {
            SoundFx.Play(AssetControl.SOUND_DECIDE);
            InventoryControl.CardItem cardItem = SelectedCard;
            Request((done) => InventoryControl.Intensify(cardItem, Materials.ToArray(), (result) => done(result == InventoryControl.RESULT.Ok)), () =>
            {
                SetStateInfo(cardItem);
            });
        }

        private void OnExecuteEquip()
        {
            SoundFx.Play(AssetControl.SOUND_DECIDE);
            InventoryControl.CardItem cardItem = SelectedCard;
            Request((done) => InventoryControl.MulitEquip(new InventoryControl.CardItem[] { cardItem }, (result) => done(result == InventoryControl.MULIT_EQUIP_RESULT.Ok)), () =>
            {
                SetStateInfo(cardItem);
            });
        }

        private void OnUnequip()
        {
            SoundFx.Play(AssetControl.SOUND_DECIDE);
            InventoryControl.CardItem cardItem = SelectedCard;
            Request((done) => InventoryControl.Unequip(cardItem, (result) => done(result == InventoryControl.RESULT.Ok)), () =>
            {
                SetStateMain(null, cardItem.Card.Artist);
            });
        }

        private void OnSell()
        {
            SoundFx.Play(AssetControl.SOUND_DECIDE);
            InventoryControl.CardItem cardItem = SelectedCard;
            Request((done) => InventoryControl.Sell(cardItem, (result) => done(result == InventoryControl.RESULT.Ok)), SetStateDefault);
        }

        /// <summary>
        /// Runs a request behind the block; once it is done the lists are taken again and, if it
        /// went through, next shows the outcome, else the failure is shown.
        /// </summary>
        private void Request(Action<Action<bool>> request, Action next)
        {
            MainView.Block.gameObject.SetActive(true);
            LoadingIndicator.Active();
            request((isOk) =>
            {
                LoadingIndicator.Complete();
                MainView.Block.gameObject.SetActive(false);
                RefreshLists();
                if (isOk)
                {
                    next();
                }
                else
                {
                    ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, null);
                }
            });
        }

        /// <summary>
        /// The shop opens on the card packs; the cards bought join the lists when it closes.
        /// </summary>
        private void OnShop()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            ShopPopup.Params param = new ShopPopup.Params();
            param.icon = LocaleControl.GetString(60101001);
            param.title = LocaleControl.GetString(60102001);
            param.type = ShopPopup.TYPE.CardPack;
            Popup.OpenByScene("Popup_Shop", param, (pop, btn) =>
            {
                RefreshLists();
                SetStateDefault();
            });
        }

        /// <summary>
        /// Back leaves a panel for the one under it, and the default page for the lobby.
        /// </summary>
        protected override void OnBack()
        {
            switch ((STATE)State)
            {
                case STATE.Default:
                    SetStateOpenScene(SceneControl.SCENE_TYPE.Lobby);
                    break;
                case STATE.Equip:
                    SetStateInfo(SelectedCard);
                    break;
                default:
                    SetStateDefault();
                    break;
            }
        }
    }
}
