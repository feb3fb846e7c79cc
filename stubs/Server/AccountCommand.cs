// Stand-in game server: the Account commands (guest sign-up, login, access token).
using System;
using System.Linq;
using System.Security.Cryptography;

namespace Server
{
    public static class AccountCommand
    {
        /// <summary>
        /// Makes a guest account; answers the code and password the client logs in with.
        /// </summary>
        public static object createGuest(Request request)
        {
            var accounts = request.Server.Accounts;
            long id = accounts.Count == 0 ? 100001 : accounts.Keys.Max() + 1;
            var account = new UserAccount { userObjectID = id, accountCode = "SS" + id, password = NewSecret() };
            accounts.Add(id, account);
            return new { account.userObjectID, account.accountCode, account.password };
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

        static string NewSecret()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        }
    }
}
