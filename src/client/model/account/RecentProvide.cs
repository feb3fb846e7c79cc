using Newtonsoft.Json.Linq;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// One item provided by the server. tag names the reason ("attendanceReward", ...);
    /// context holds the cards of a card item.
    /// </summary>
    public class RecentProvide
    {
        public string tag;
        public ItemCategory item;
        public int quantity;
        public JArray context;
    }
}
