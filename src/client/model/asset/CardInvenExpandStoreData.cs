using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Card inventory expansion table row, keyed by the expansions already bought (code); the
    /// step adds quantity + bonusQuantity slots for price diamonds. The images are URLs.
    /// </summary>
    public class CardInvenExpandStoreData
    {
        public short code;
        public ItemCategory paymentType;
        public int price;
        public int quantity;
        public int bonusQuantity;
        public string productImage;
        public string productSmallImage;
    }
}
