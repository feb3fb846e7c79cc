using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The prizes of the daily league.
    /// </summary>
    public class LeagueDailyRewardControl
    {
        public class Data
        {
            public int Quantity { get; set; }
            public ItemCategory ItemType { get; set; }
        }
    }
}
