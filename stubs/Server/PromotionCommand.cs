// Stand-in game server: the Promotion commands (coupons of Data/coupons.json; the events are in
// PromotionCommand.Events.cs).
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public static partial class PromotionCommand
    {
        /// <summary>
        /// A coupon: its code and its rewards, (iconType, icon, quantity) as in the game's tables.
        /// </summary>
        public class Coupon
        {
            public string code;
            public List<Reward> rewards;
        }

        public class Reward
        {
            public int iconType;
            public int icon;
            public int quantity;
        }

        internal static readonly List<Coupon> Coupons = GameServer.ReadData<List<Coupon>>("coupons");

        /// <summary>
        /// Gives the coupon's rewards ("coupon"), once an account.
        /// </summary>
        public static object useCoupon(Request request)
        {
            var account = request.Account;
            string code = request.Param<string>("code");
            var coupon = Coupons.FirstOrDefault(c => c.code == code);
            if (coupon == null)
                throw new ApiException(ApiException.InvalidCoupon);
            if (!account.usedCoupons.Add(code))
                throw new ApiException(ApiException.UsedCoupon);
            return coupon.rewards.Select(r => Rewards.Give(account, r.iconType, r.icon, r.quantity, "coupon")).ToList();
        }
    }
}
