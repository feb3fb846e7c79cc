namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Force-clear product table row, one per channel. The product names are locale ids,
    /// productImage a URL and targetChannel the channel number the row is sold on.
    /// </summary>
    public class ForceClearData
    {
        public short code;
        public double price;
        public string productCode;
        public int productName;
        public int productNameForIap1;
        public int productNameForIap2;
        public string productImage;
        public int targetChannel;
    }
}
