using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model.account;
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.client.storage;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The player's cards, grouped by group, with the card rules that depend on them.
    /// </summary>
    public static class InventoryControl
    {
        /// <summary>
        /// Outcome of MulitEquip.
        /// </summary>
        public enum MULIT_EQUIP_RESULT
        {
            Ok,
            Except,
        }

        /// <summary>
        /// Outcome of Unequip, Sell and Intensify.
        /// </summary>
        public enum RESULT
        {
            Ok,
            Except,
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
        /// The equipped cards of one group, one slot per member in group order (null when no
        /// card is equipped for the member).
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
            // The gauges' maxima: the best score and energy of the grade table, at the top level.
            MaxCardScore = 0;
            MaxCardEnergy = 0;
            foreach (CardGradeData grade in Storage<short, CardGradeData>.Values)
            {
                MaxCardScore = Math.Max(MaxCardScore, grade.score + grade.scoreUp * (grade.maxLevel - 1));
                MaxCardEnergy = Math.Max(MaxCardEnergy, grade.energy + grade.energyUp * (grade.maxLevel - 1));
            }
            // An R card's bar fills once for each MaxCardScore that its score goes past the top.
            MaxRCardTierRange = MaxCardScore;
            ThemeAbilityValues = Storage<short, ThemeAbilityData>.Values.Select(row => row.value).ToList();

            CardMap = new Dictionary<long, CardItem>(cards.Count);
            foreach (Card card in cards)
            {
                Add(card);
            }
            RefreshThemeLevels();
        }

        private static CardItem Add(Card card)
        {
            CardItem cardItem = ToCardItem(card);
            CardMap[card.objectID] = cardItem;
            return cardItem;
        }

        /// <summary>
        /// The item of a server's card, outside the inventory.
        /// </summary>
        private static CardItem ToCardItem(Card card)
        {
            CardItem cardItem = new CardItem();
            cardItem.Card = CardControl.Find(card.code);
            cardItem.Raw = card;
            Refresh(cardItem);
            return cardItem;
        }

        /// <summary>
        /// The leader card of a ranking row: the player's own item when the row is the player's
        /// and the card is still held, else an item made from the server's card; null for none.
        /// </summary>
        public static CardItem ToLeaderCardItem(Card leaderCard, bool isMe)
        {
            if (leaderCard == null)
            {
                return null;
            }
            CardItem cardItem;
            if (isMe && CardMap.TryGetValue(leaderCard.objectID, out cardItem))
            {
                return cardItem;
            }
            return ToCardItem(leaderCard);
        }

        /// <summary>
        /// Takes the grade and level of the server's card, and the score and energy they give by
        /// the grade table.
        /// </summary>
        private static void Refresh(CardItem cardItem)
        {
            CardGradeData grade = Storage<short, CardGradeData>.Find((short)cardItem.Raw.grade);
            cardItem.Grade = cardItem.Raw.grade;
            cardItem.Level = cardItem.Raw.level;
            cardItem.Score = grade.score + grade.scoreUp * (cardItem.Level - 1);
            cardItem.Energy = grade.energy + grade.energyUp * (cardItem.Level - 1);
            cardItem.StatSummary = cardItem.Score + cardItem.Energy;
        }

        /// <summary>
        /// An equipped card's theme level is the number of levels that the equipped cards of its
        /// group and theme reach: level i (from 1) takes ceil(memberCount / 3 * i) of them, as
        /// CardInfoTheme shows. A card not equipped has none (0).
        /// </summary>
        private static void RefreshThemeLevels()
        {
            foreach (CardItem cardItem in CardMap.Values)
            {
                cardItem.ThemeLevel = 0;
                if (!cardItem.Raw.isEquip)
                {
                    continue;
                }
                int count = CardMap.Values.Count(other => other.Raw.isEquip && other.Card.GroupCode == cardItem.Card.GroupCode && other.Card.ThemeCode == cardItem.Card.ThemeCode);
                int memberCount = GroupControl.Find(cardItem.Card.GroupCode).MemberCount;
                while (cardItem.ThemeLevel < ThemeAbilityValues.Count && Mathf.Ceil(memberCount / 3f * (cardItem.ThemeLevel + 1)) <= count)
                {
                    cardItem.ThemeLevel++;
                }
            }
        }

        /// <summary>
        /// Never null for a group of the table, as the play reads the slots of any song's group:
        /// a member's slot is null when no card is equipped for it.
        /// </summary>
        public static GroupItem FindToGroupItem(short groupCode)
        {
            GroupItem groupItem = new GroupItem();
            groupItem.Group = GroupControl.Find(groupCode);
            groupItem.CardItemList = new List<CardItem>(new CardItem[groupItem.Group.Artists.Length]);
            foreach (CardItem cardItem in CardMap.Values)
            {
                if (cardItem.Card.GroupCode != groupCode)
                {
                    continue;
                }
                // A member's card is the one equipped in its slot.
                if (cardItem.Raw.isEquip)
                {
                    groupItem.CardItemList[Array.IndexOf(groupItem.Group.Artists, cardItem.Card.ArtistCode)] = cardItem;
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
        /// The card equipped in the artist's slot; null when none is.
        /// </summary>
        public static CardItem FindEquipped(short artistCode)
        {
            return CardMap.Values.FirstOrDefault(cardItem => cardItem.Raw.isEquip && cardItem.Card.ArtistCode == artistCode);
        }

        /// <summary>
        /// True when the card is better than the one equipped for its artist (or none is).
        /// </summary>
        public static bool IsBetterCard(CardItem cardItem)
        {
            CardItem equipped = FindEquipped(cardItem.Card.ArtistCode);
            return equipped == null || equipped.StatSummary < cardItem.StatSummary;
        }

        /// <summary>
        /// Equips each card in its artist's slot, in place of the card there.
        /// </summary>
        public static void MulitEquip(CardItem[] cardItems, Action<MULIT_EQUIP_RESULT> callback)
        {
            Inventory.equipCards((handle) =>
            {
                if (handle.isSucceed)
                {
                    foreach (CardItem cardItem in cardItems)
                    {
                        CardItem equipped = FindEquipped(cardItem.Card.ArtistCode);
                        if (equipped != null)
                        {
                            equipped.Raw.isEquip = false;
                        }
                        cardItem.Raw.isEquip = true;
                    }
                    RefreshThemeLevels();
                    // A card equipped after the tutorial's first pack is its next step.
                    if (TutorialControl.Step == TutorialStep.ONE_BOA_NORMAL_CARD_PACK_1)
                    {
                        TutorialControl.NextState(TutorialControl.StoreByResult);
                    }
                    callback(MULIT_EQUIP_RESULT.Ok);
                }
                else
                {
                    callback(MULIT_EQUIP_RESULT.Except);
                }
            }, Array.ConvertAll(cardItems, cardItem => cardItem.Raw.objectID));
        }

        /// <summary>
        /// Leaves the artist's slot empty.
        /// </summary>
        public static void Unequip(CardItem cardItem, Action<RESULT> callback)
        {
            Inventory.unequipCard((handle) =>
            {
                if (handle.isSucceed)
                {
                    cardItem.Raw.isEquip = false;
                    RefreshThemeLevels();
                    callback(RESULT.Ok);
                }
                else
                {
                    callback(RESULT.Except);
                }
            }, cardItem.Raw.objectID);
        }

        /// <summary>
        /// Sells a card not equipped: the server pays the sellPrice of its grade for each level.
        /// </summary>
        public static void Sell(CardItem cardItem, Action<RESULT> callback)
        {
            Inventory.sellCard((handle, rhythmPoint) =>
            {
                if (handle.isSucceed)
                {
                    CardMap.Remove(cardItem.Raw.objectID);
                    UserControl.RhythmPoint = rhythmPoint;
                    callback(RESULT.Ok);
                }
                else
                {
                    callback(RESULT.Except);
                }
            }, cardItem.Raw.objectID);
        }

        /// <summary>
        /// How many materials a try takes at most: the levels left to the grade's top, or one
        /// for an upgrade of a card at the top below grade S (none above that).
        /// </summary>
        public static int MaterialCount(CardItem cardItem)
        {
            int maxLevel = Storage<short, CardGradeData>.Find((short)cardItem.Grade).maxLevel;
            if (cardItem.Level < maxLevel)
            {
                return maxLevel - cardItem.Level;
            }
            return (cardItem.Grade < (int)CardGrade.S) ? 1 : 0;
        }

        /// <summary>
        /// The card as a try with that many materials leaves it, as the server does: each
        /// material is a level; a card at its grade's top level goes a grade up, at level 1.
        /// </summary>
        public static CardItem ToIntensified(CardItem cardItem, int materialCount)
        {
            Card raw = new Card() { objectID = cardItem.Raw.objectID, code = cardItem.Raw.code, grade = cardItem.Grade, level = cardItem.Level + materialCount };
            if (cardItem.Level == Storage<short, CardGradeData>.Find((short)cardItem.Grade).maxLevel)
            {
                raw.grade++;
                raw.level = 1;
            }
            return ToCardItem(raw);
        }

        /// <summary>
        /// Intensifies (or upgrades) the card with the materials, which leave the inventory.
        /// </summary>
        public static void Intensify(CardItem cardItem, CardItem[] materials, Action<RESULT> callback)
        {
            Inventory.intensifyCard((handle, card) =>
            {
                if (handle.isSucceed)
                {
                    foreach (CardItem material in materials)
                    {
                        CardMap.Remove(material.Raw.objectID);
                    }
                    bool isUpgrade = cardItem.Grade < card.grade;
                    cardItem.Raw.grade = card.grade;
                    cardItem.Raw.level = card.level;
                    Refresh(cardItem);
                    // The missions of the tries: TryCardUpgrade (619) or TryCardIntensify (608).
                    ObserverMap.NotifyObservers((int)(isUpgrade ? Define.VIEW_EVENT.TryCardUpgrade : Define.VIEW_EVENT.TryCardIntensify), 1);
                    callback(RESULT.Ok);
                }
                else
                {
                    callback(RESULT.Except);
                }
            }, cardItem.Raw.objectID, Array.ConvertAll(materials, material => material.Raw.objectID));
        }

        /// <summary>
        /// What an R card's score has beyond MaxCardScore, the top of a normal card (0 below it).
        /// </summary>
        public static int ScoreRCard(int score)
        {
            return Math.Max(0, score - MaxCardScore);
        }

        /// <summary>
        /// The part of that R score inside its tier.
        /// </summary>
        public static int ModRCardTierValue(int rScore)
        {
            return rScore % (int)MaxRCardTierRange;
        }

        /// <summary>
        /// The colour index of a score's R-card tier: 0 up to the end of the first tier.
        /// </summary>
        public static int ScoreRCardTier(int score)
        {
            return ScoreRCard(score) / (int)MaxRCardTierRange;
        }
    }
}
