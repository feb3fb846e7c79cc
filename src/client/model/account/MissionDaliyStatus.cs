using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// Today's progress of one daily mission. createdAt is in Unix milliseconds.
    /// </summary>
    public class MissionDaliyStatus
    {
        public short missionID;
        public MissionDailyType type;
        public long createdAt;
        public bool isTakeReward;
        public int value;
    }
}
