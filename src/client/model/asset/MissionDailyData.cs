using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Daily mission table row. title is a locale id, value the target, uri an optional
    /// link; iconType, icon and quantity describe the reward and may be absent.
    /// </summary>
    public class MissionDailyData
    {
        public short code;
        public short index;
        public short levelBelow;
        public int title;
        public int value;
        public MissionDailyType type;
        public string uri;
        public short? iconType;
        public short? icon;
        public int? quantity;
    }
}
