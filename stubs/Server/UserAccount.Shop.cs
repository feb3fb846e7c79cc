// Stand-in game server: the cards an account holds, how many it may hold and the slots it bought,
// and the store products it bought once.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class UserAccount
    {
        public List<Card> cards = new List<Card>();

        /// <summary>
        /// Card slots added since the account was made; the code of the next step of the game's
        /// table Tables/CardInvenExpandStoreData.json.
        /// </summary>
        public int cardInvenExpandCount;

        /// <summary>
        /// How many cards the account may hold.
        /// </summary>
        public int cardInvenMaxCount;

        /// <summary>
        /// The in-app products bought at least once: the game's ItemCategory and the store code.
        /// </summary>
        public List<FirstPurchase> firstPurchases = new List<FirstPurchase>();

        /// <summary>
        /// An owned card as the game's Card reads it: grade is a CardGrade; isEquip while it is in
        /// its artist's slot of the group.
        /// </summary>
        public class Card
        {
            public long objectID;
            public short code;
            public int level;
            public int grade;
            public bool isEquip;
        }

        public class FirstPurchase
        {
            public int itemCategory;
            public short storeCode;
        }

        /// <summary>
        /// Gives the card of that row of the game's card table, at level 1 and its grade.
        /// </summary>
        public Card AddCard(JToken row)
        {
            var card = new Card
            {
                objectID = cards.Count == 0 ? 1 : cards.Max(c => c.objectID) + 1,
                code = (short)row["code"],
                level = 1,
                grade = (int)row["grade"],
            };
            cards.Add(card);
            return card;
        }
    }
}
