using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Card pack store table row. paymentType is CARD_PACK_NORMAL (paid in rhythm points) or
    /// CARD_PACK_PREMIUM (paid in diamonds), quantity the cards in the pack, productImage a URL
    /// and targetChannel the channel number the row is sold on. The rows' gradeWeights (chances of
    /// the grades C, B, A, S of a card drawn) are the server's alone.
    /// </summary>
    public class CardStoreData
    {
        public short code;
        public int index;
        public ItemCategory paymentType;
        public int price;
        public int quantity;
        public int bonusQuantity;
        public string productImage;
        public int targetChannel;
    }
}
