using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Daily league prize table row; grade is the prize tier, 0 the best.
    /// </summary>
    public class LeagueDailyRewardData
    {
        public short code;
        public int grade;
        public int quantity;
        public ItemCategory itemCategory;
    }
}
