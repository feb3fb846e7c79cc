namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// A step of a promotion event: the value it needs and its reward (iconType, icon,
    /// quantity as in the tables).
    /// </summary>
    public class PromotionEventStep
    {
        public string description;
        public int target;
        public short iconType;
        public short icon;
        public int quantity;
        public bool isTakeReward;
    }
}
