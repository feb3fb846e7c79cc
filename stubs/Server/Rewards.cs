// Stand-in game server: gives a reward of the game's tables, (iconType, icon, quantity), to an
// account and answers it as the game's RecentProvide {tag, item, quantity, context}.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Rewards
    {
        // The game's ItemCategory numbers of the wallet.
        const int Diamond = 0;
        const int RhythmPoint = 1;
        const int Headphone = 2;
        // ... of the cards.
        const int CardPackNormal = 3;
        const int CardPackPremium = 4;
        const int CardPackSpecial = 7;

        // The game's IconType numbers.
        const int NormalIcon = 0;
        const int CardIcon = 1;
        const int CardPackIcon = 2;

        static readonly Random Random = new Random();

        /// <summary>
        /// iconType 0 (NORMAL) or 2 (CARD_PACK) names the item by its ItemCategory in icon: an item
        /// of the wallet, or a card pack of `quantity` cards drawn by the grade weights of its card
        /// store rows; iconType 1 (CARD) gives `quantity` of the card whose code is
        /// icon, answered as a special card pack. The cards come in the context.
        /// </summary>
        public static object Give(UserAccount account, int iconType, int icon, int quantity, string tag)
        {
            JArray context = null;
            if (iconType == CardIcon)
            {
                JToken row = Missions.FindRow("CardControl.Data", "code", icon);
                context = new JArray(Enumerable.Range(0, quantity).Select(i => JObject.FromObject(account.AddCard(row))));
                return new { tag, item = CardPackSpecial, quantity, context };
            }
            if (iconType != NormalIcon && iconType != CardPackIcon)
                throw new NotSupportedException("reward icon type " + iconType);
            switch (icon)
            {
                case Diamond:
                    account.diamond += quantity;
                    break;
                case RhythmPoint:
                    account.rhythmPoint += quantity;
                    break;
                case Headphone:
                    account.headphone += quantity;
                    break;
                case CardPackNormal:
                case CardPackPremium:
                    context = new JArray(Enumerable.Range(0, quantity).Select(i => JObject.FromObject(account.AddCard(Draw(icon)))));
                    break;
                default:
                    throw new NotSupportedException("reward item " + icon);
            }
            return new { tag, item = icon, quantity, context };
        }

        /// <summary>
        /// A row of the card table for a pack of that ItemCategory: a grade drawn by the pack's
        /// gradeWeights (C, B, A, S) in Tables/CardStoreData.json, then a card of that grade.
        /// </summary>
        static JToken Draw(int category)
        {
            var weights = Missions.Table("CardStoreData").First(row => (int)row["paymentType"] == category)["gradeWeights"].Select(w => (int)w).ToArray();
            int roll = Random.Next(weights.Sum());
            int grade = 0;
            while (weights[grade] <= roll)
                roll -= weights[grade++];
            var cards = Missions.Table("CardControl.Data").Where(row => (int)row["grade"] == grade).ToArray();
            return cards[Random.Next(cards.Length)];
        }
    }
}
