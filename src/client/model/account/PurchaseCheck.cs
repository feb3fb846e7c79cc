using System.Collections.Generic;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// The answer of a purchase check: its status, and the items given when it completed.
    /// </summary>
    public class PurchaseCheck
    {
        public PurchaseStatus status;
        public List<RecentProvide> provides;
    }
}
