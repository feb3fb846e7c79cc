// Stand-in game server: the cards of an account as the Inventory commands use them.
using System.Linq;

namespace Server
{
    public partial class UserAccount
    {
        /// <summary>
        /// The account's card of that object id; -8001 when it holds none.
        /// </summary>
        public Card FindCard(long objectID)
        {
            return cards.FirstOrDefault(card => card.objectID == objectID) ?? throw new ApiException(InventoryCommand.CardUnusable);
        }

        /// <summary>
        /// The artist of the card, by the game's card table.
        /// </summary>
        public static int ArtistOf(Card card)
        {
            return (int)Missions.FindRow("CardControl.Data", "code", card.code)["artistCode"];
        }
    }
}
