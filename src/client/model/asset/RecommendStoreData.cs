namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Recommended offer table row. description holds a locale id as text or is empty;
    /// paymentType 1 and 2 are paid in diamonds, 3 and 4 in rhythm points.
    /// </summary>
    public class RecommendStoreData : TermData
    {
        public short code;
        public int index;
        public string description;
        public int paymentType;
        public short? unlockLevel;
        public int price;
        public string productImage;
        public string productSmallImage;
        public int targetChannel;
    }
}
