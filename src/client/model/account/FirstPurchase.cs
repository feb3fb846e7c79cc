using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// A store product the user has already bought once.
    /// </summary>
    public class FirstPurchase
    {
        public ItemCategory itemCategory;
        public short storeCode;
    }
}
