// Stand-in game server: the coupons an account has used.
using System.Collections.Generic;

namespace Server
{
    public partial class UserAccount
    {
        public HashSet<string> usedCoupons = new HashSet<string>();
    }
}
