// Stand-in game server: the Inventory commands: equipping a card in its artist's slot, selling a card
// and intensifying one with material cards, by the rules of the game's table Tables/CardGradeData.json.
using System.Linq;

namespace Server
{
    public static class InventoryCommand
    {
        // The card is not held, or not for that use (equipped, or no material slot left).
        internal const int CardUnusable = -8001;
        // The game's CardGrade S, the top grade.
        const int TopGrade = 3;

        /// <summary>
        /// Each card goes to its artist's slot; the card there before leaves it.
        /// </summary>
        public static object equipCards(Request request)
        {
            var a = request.Account;
            foreach (var card in request.Param<long[]>("objectIDs").Select(a.FindCard).ToList())
            {
                foreach (var other in a.cards.Where(other => other.isEquip && UserAccount.ArtistOf(other) == UserAccount.ArtistOf(card)))
                    other.isEquip = false;
                card.isEquip = true;
            }
            return null;
        }

        public static object unequipCard(Request request)
        {
            request.Account.FindCard(request.Param<long>("objectID")).isEquip = false;
            return null;
        }

        /// <summary>
        /// A card not equipped sells for the sellPrice of its grade for each level; answers the
        /// rhythm points held after it.
        /// </summary>
        public static object sellCard(Request request)
        {
            var a = request.Account;
            var card = a.FindCard(request.Param<long>("objectID"));
            if (card.isEquip)
                throw new ApiException(CardUnusable);
            a.cards.Remove(card);
            a.rhythmPoint += (int)Missions.FindRow("CardGradeData", "code", card.grade)["sellPrice"] * card.level;
            return a.rhythmPoint;
        }

        /// <summary>
        /// Each material card (held, not equipped, not the card) is a level, up to the grade's
        /// maxLevel; a card at its maxLevel below grade S is upgraded instead: a grade up at level
        /// 1, for one material. The materials are used up. Answers the card.
        /// </summary>
        public static object intensifyCard(Request request)
        {
            var a = request.Account;
            var card = a.FindCard(request.Param<long>("objectID"));
            var materials = request.Param<long[]>("materialIDs").Distinct().Select(a.FindCard).ToList();
            int maxLevel = (int)Missions.FindRow("CardGradeData", "code", card.grade)["maxLevel"];
            int slots = card.level < maxLevel ? maxLevel - card.level : card.grade < TopGrade ? 1 : 0;
            if (materials.Count == 0 || slots < materials.Count || materials.Contains(card) || materials.Any(m => m.isEquip))
                throw new ApiException(CardUnusable);
            a.cards.RemoveAll(materials.Contains);
            if (card.level < maxLevel)
            {
                card.level += materials.Count;
                Missions.Count(a, Missions.Type.TRY_CARD_INTENSIFY, 1);
                request.Server.Notices.Intensify(a, card.code, card.grade, card.level);
            }
            else
            {
                card.grade++;
                card.level = 1;
                Missions.Count(a, Missions.Type.TRY_CARD_UPGRADE, 1);
                request.Server.Notices.Upgrade(a, card.code, card.grade);
            }
            return card;
        }
    }
}
