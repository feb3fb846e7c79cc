using System;
using System.Collections.Generic;
using UnityEngine;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.client.model.account;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The player's cards, grouped by group, with the card rules that depend on them.
    /// </summary>
    public static class InventoryControl
    {
        /// <summary>
        /// Outcome of MulitEquip. No caller reads a value yet.
        /// </summary>
        public enum MULIT_EQUIP_RESULT
        {
        }

        /// <summary>
        /// One owned card.
        /// </summary>
        public class CardItem
        {
            public CardControl.Data Card { get; set; }
            /// <summary>
            /// The server's card record.
            /// </summary>
            public Card Raw { get; set; }
            /// <summary>
            /// Index into the tier texture arrays.
            /// </summary>
            public int Grade { get; set; }
            public int Level { get; set; }
            public bool IsRCard { get; set; }
            public bool IsReflection { get; set; }
            public int Score { get; set; }
            public int Energy { get; set; }
            public int ThemeLevel { get; set; }
            public int StatSummary { get; set; }

            /// <summary>
            /// Adds the images this card shows to the list.
            /// </summary>
            public void ExtractPath(List<WWWFile.DownloadPath> list)
            {
                AssetControl.AddPathSafe(list, Card.SmallImageDownloadPath);
                AssetControl.AddPathSafe(list, Card.LargeImageDownloadPath);
                AssetControl.AddPathSafe(list, GroupControl.Find(Card.GroupCode).EmblemImageDownloadPath);
                AssetControl.AddPathSafe(list, Card.Theme.SmallNameImageDownloadPath);
                AssetControl.AddPathSafe(list, Card.Artist.NameImageDownloadPath);
            }
        }

        /// <summary>
        /// The owned cards of one group, one slot per member in group order (null when the
        /// member's card is not owned).
        /// </summary>
        public class GroupItem
        {
            public GroupControl.Data Group { get; set; }
            public List<CardItem> CardItemList { get; set; }
        }

        /// <summary>
        /// All owned cards by card object id.
        /// </summary>
        public static Dictionary<long, CardItem> CardMap { get; private set; }

        public static int MaxCardScore { get; private set; }
        public static int MaxCardEnergy { get; private set; }
        public static float MaxRCardTierRange { get; private set; }
        public static List<int> ThemeAbilityValues { get; private set; }

        public static Texture2D InvenFullTexture { get; private set; }

        public static void LoadTextures()
        {
            InvenFullTexture = Resources.Load<Texture2D>("Textures/Inventory/inven_full");
        }

        public static void UnloadTextures()
        {
            InvenFullTexture = null;
        }

        /// <summary>
        /// Takes the cards the server holds for the player. CardControl must be open.
        /// </summary>
        public static void Open(List<Card> cards)
        {
            CardMap = new Dictionary<long, CardItem>(cards.Count);
            foreach (Card card in cards)
            {
                Add(card);
            }
        }

        private static CardItem Add(Card card)
        {
            CardItem cardItem = new CardItem();
            cardItem.Card = CardControl.Find(card.code);
            cardItem.Raw = card;
            cardItem.Grade = card.grade;
            cardItem.Level = card.level;
            CardMap[card.objectID] = cardItem;
            return cardItem;
        }

        /// <summary>
        /// Returns null when no card of the group is owned.
        /// </summary>
        public static GroupItem FindToGroupItem(short groupCode)
        {
            GroupItem groupItem = null;
            foreach (CardItem cardItem in CardMap.Values)
            {
                if (cardItem.Card.GroupCode != groupCode)
                {
                    continue;
                }
                if (groupItem == null)
                {
                    groupItem = new GroupItem();
                    groupItem.Group = GroupControl.Find(groupCode);
                    groupItem.CardItemList = new List<CardItem>(new CardItem[groupItem.Group.Artists.Length]);
                }
                // Until cards can be equipped, a member's card is the best one held: the highest
                // grade, then the highest level.
                int slot = Array.IndexOf(groupItem.Group.Artists, cardItem.Card.ArtistCode);
                CardItem held = groupItem.CardItemList[slot];
                if (held == null || held.Grade < cardItem.Grade || (held.Grade == cardItem.Grade && held.Level < cardItem.Level))
                {
                    groupItem.CardItemList[slot] = cardItem;
                }
            }
            return groupItem;
        }

        /// <summary>
        /// Adds the cards of a provided item to the inventory and returns them.
        /// </summary>
        public static CardItem[] AddCards(ProvideControl.Data data)
        {
            List<Card> cards = data.ToCard();
            if (cards == null)
            {
                return null;
            }
            CardItem[] cardItems = new CardItem[cards.Count];
            for (int i = 0; i < cards.Count; i++)
            {
                cardItems[i] = Add(cards[i]);
                // The missions of a card got by its grade: GetCardS (609) .. GetCardC (612).
                ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.GetCardC - cards[i].grade, 1);
            }
            return cardItems;
        }

        /// <summary>
        /// True when the card is better than the one equipped for its artist.
        /// </summary>
        public static bool IsBetterCard(CardItem cardItem)
        {
            throw new NotImplementedException();
        }

        public static void MulitEquip(CardItem[] cardItems, Action<MULIT_EQUIP_RESULT> callback)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The R-card tier of a score.
        /// </summary>
        public static int ScoreRCard(int score)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The part of the score inside its R-card tier.
        /// </summary>
        public static int ModRCardTierValue(int tier)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The colour index of a score's R-card tier.
        /// </summary>
        public static int ScoreRCardTier(int score)
        {
            throw new NotImplementedException();
        }
    }
}
