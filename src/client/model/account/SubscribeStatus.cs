using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// One active subscription of the player. expireAt is in Unix milliseconds; rewardDay is the
    /// day number (days since 1970) of the last daily subscriber reward taken.
    /// </summary>
    public class SubscribeStatus
    {
        public SubscribeType type;
        public long expireAt;
        public long rewardDay;
    }
}
