using System.Collections.Generic;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// A promotion event and the player's progress in it (value). Times are in Unix ms;
    /// refreshTime is when a daily event starts counting afresh (0 for other events).
    /// </summary>
    public class PromotionEvent
    {
        public int index;
        public string titleDesc;
        public long startTime;
        public long endTime;
        public string targetText;
        public bool isDaily;
        public int value;
        public long refreshTime;
        public List<PromotionEventStep> steps;
    }
}
