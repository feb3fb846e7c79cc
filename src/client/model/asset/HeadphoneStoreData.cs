namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Headphone store table row. The product names are locale ids, productImage a URL and
    /// targetChannel the channel number the row is sold on.
    /// </summary>
    public class HeadphoneStoreData : TermData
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
        public int targetChannel;
    }
}
