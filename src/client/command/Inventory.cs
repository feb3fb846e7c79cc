using System;
using com.quaretra.superstar.client.model.account;

namespace com.quaretra.superstar.client.command
{
    /// <summary>
    /// Inventory requests. Each sends one request and calls back with its handler and answer.
    /// </summary>
    public static class Inventory
    {
        /// <summary>
        /// Equips the cards, each in its artist's slot of its group in place of the card there.
        /// </summary>
        public static Client.NetworkHandler equipCards(Action<Client.NetworkHandler> callback, long[] objectIDs)
        {
            return Client.instance.send("Inventory/equipCards", new { objectIDs }, callback);
        }

        public static Client.NetworkHandler unequipCard(Action<Client.NetworkHandler> callback, long objectID)
        {
            return Client.instance.send("Inventory/unequipCard", new { objectID }, callback);
        }

        /// <summary>
        /// Sells a card not equipped; answers the rhythm points held after the sale.
        /// </summary>
        public static Client.NetworkHandler sellCard(Action<Client.NetworkHandler, int> callback, long objectID)
        {
            return Client.instance.send("Inventory/sellCard", new { objectID }, handle => callback(handle, handle.result<int>()));
        }

        /// <summary>
        /// Intensifies a card with material cards, which are used up; answers the card after it.
        /// </summary>
        public static Client.NetworkHandler intensifyCard(Action<Client.NetworkHandler, Card> callback, long objectID, long[] materialIDs)
        {
            return Client.instance.send("Inventory/intensifyCard", new { objectID, materialIDs }, handle => callback(handle, handle.result<Card>()));
        }
    }
}
