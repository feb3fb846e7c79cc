// Stand-in game server: the Account commands (guest sign-up, login, access token, profile).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Server
{
    public static partial class AccountCommand
    {
        /// <summary>
        /// Makes a guest account for the device id it is sent; answers the code and password the client
        /// logs in with.
        /// </summary>
        public static object createGuest(Request request)
        {
            var accounts = request.Server.Accounts;
            long id = accounts.Count == 0 ? 100001 : accounts.Keys.Max() + 1;
            var account = UserAccount.Create();
            account.userObjectID = id;
            account.accountCode = "SS" + id;
            account.password = NewSecret();
            account.deviceId = request.Param<string>("deviceId");
            accounts.Add(id, account);
            return new { account.accountCode, account.password };
        }

        /// <summary>
        /// Logs in by account code or e-mail ("id") and password; the new access token ends any
        /// older session of the account.
        /// </summary>
        public static object login(Request request)
        {
            string id = request.Param<string>("id");
            var account = request.Server.Accounts.Values.FirstOrDefault(a => a.accountCode == id || (a.email != null && a.email == id));
            if (account == null)
                throw new ApiException(ApiException.AccountNotFound);
            if (account.password != request.Param<string>("password"))
                throw new ApiException(ApiException.WrongPassword);
            account.accessToken = NewSecret();
            return new { account.userObjectID, account.accountCode, account.email, account.accessToken };
        }

        /// <summary>
        /// A new access token for the session; the old one stops working.
        /// </summary>
        public static object refreshAccessToken(Request request)
        {
            var account = request.Account;
            account.accessToken = NewSecret();
            return new { account.accessToken };
        }

        /// <summary>
        /// The profile, wallet and cards of the session's account; user is the profile as others
        /// see it, with the week's leader card.
        /// </summary>
        public static object getProfile(Request request)
        {
            var a = request.Account;
            var now = request.Server.Now;
            return new
            {
                user = a.ToUser(a.weekLeaderCards.GetValueOrDefault(LeagueCommand.Week(now))),
                a.accrueExp,
                a.rhythmPoint,
                a.diamond,
                a.headphone,
                a.maxRechargeableHeadphone,
                a.headphoneRechargeTime,
                a.tutorialStep,
                isSuper = a.IsSubscribed(UserAccount.Super, now),
                isSpecial = a.IsSubscribed(UserAccount.Special, now),
                isCouponVisible = PromotionCommand.Coupons.Count > 0 ? 1 : 0,
                replenishCost = AttendanceCommand.ReplenishCost,
                a.cards,
                a.cardInvenExpandCount,
                a.cardInvenMaxCount,
                maxCardInvenExpandCount = StoreCommand.MaxCardInvenCount(a),
                availableBeginnerProducts = StoreCommand.AvailableBeginnerProducts(a),
            };
        }

        static string NewSecret()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        }
    }
}
