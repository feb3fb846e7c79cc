namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Beginner package store table row. The product names are locale ids, the images URLs
    /// and targetChannel the channel number the row is sold on.
    /// </summary>
    public class BeginnerStoreData : TermData
    {
        public short code;
        public int index;
        public int quantity;
        public int bonusQuantity;
        public double price;
        public string productCode;
        public int productName;
        public int productNameForIap1;
        public int productNameForIap2;
        public string productImage;
        public string productSmallImage;
        public int targetChannel;
    }
}
