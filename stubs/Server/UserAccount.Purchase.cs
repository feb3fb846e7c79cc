// Stand-in game server: the in-app purchases of an account.
using System.Collections.Generic;

namespace Server
{
    public partial class UserAccount
    {
        public List<Purchase> purchases = new List<Purchase>();

        /// <summary>
        /// An in-app purchase begun by the game: the product (the game's ItemCategory and store
        /// code; for a force clear the song), whether the store took the payment, and its status
        /// as the game's PurchaseStatus (BEGIN 0 until a check settles it).
        /// </summary>
        public class Purchase
        {
            public long objectID;
            public int itemCategory;
            public short code;
            public bool paid;
            public int status;
        }
    }
}
