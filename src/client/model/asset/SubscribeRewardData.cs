using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Subscriber daily reward table row; iconType, icon and quantity describe the reward.
    /// </summary>
    public class SubscribeRewardData
    {
        public short code;
        public short? iconType;
        public short? icon;
        public int? quantity;
        public SubscribeType type;
        public int value;
    }
}
