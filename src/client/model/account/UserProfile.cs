using System.Collections.Generic;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// The signed-in player's profile and wallet as Account/getProfile answers them.
    /// headphoneRechargeTime is the server time (ms) when the next headphone comes back, 0 while
    /// they are full; tutorialStep is the last step done, -1 before the first.
    /// </summary>
    public class UserProfile
    {
        public User user;
        public int accrueExp;
        public int rhythmPoint;
        public int diamond;
        public int headphone;
        public int maxRechargeableHeadphone;
        public long headphoneRechargeTime;
        public short tutorialStep;
        public bool isSuper;
        public bool isSpecial;
        /// <summary>
        /// Diamonds that fill a missed attendance day when no replenish item is left.
        /// </summary>
        public int replenishCost;
        /// <summary>
        /// 1 when the coupon entry is shown.
        /// </summary>
        public int isCouponVisible;
        /// <summary>
        /// The cards held; cardInvenMaxCount is how many may be held (raised by the
        /// cardInvenExpandCount slots bought), maxCardInvenExpandCount the most it can be raised to.
        /// </summary>
        public List<Card> cards;
        public int cardInvenExpandCount;
        public int cardInvenMaxCount;
        public int maxCardInvenExpandCount;
        /// <summary>
        /// Codes of the beginner packages the player has not bought yet.
        /// </summary>
        public List<short> availableBeginnerProducts;
    }
}
