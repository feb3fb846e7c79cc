using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// Purchases the server has begun but not completed.
    /// </summary>
    public class IncompleteTransactions
    {
        public Object[] purchaseTransaction;
        public Object[] packagePurchaseTransaction;

        /// <summary>
        /// One pending purchase; a missing category means a beginner package.
        /// </summary>
        public class Object
        {
            public long objectID;
            public ItemCategory? itemCategory;
        }
    }
}
