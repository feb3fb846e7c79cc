using System;
using System.Collections.Generic;
using UnityEngine;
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
                throw new NotImplementedException();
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
        /// Returns null when no card of the group is owned.
        /// </summary>
        public static GroupItem FindToGroupItem(short groupCode)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Adds the cards of a provided item to the inventory and returns them.
        /// </summary>
        public static CardItem[] AddCards(ProvideControl.Data data)
        {
            throw new NotImplementedException();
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
