using System;
using com.quaretra.superstar.client.model.account;

namespace com.quaretra.superstar.client.command
{
    /// <summary>
    /// Account requests. Each sends one request and calls back with its handler and answer.
    /// </summary>
    public static class Account
    {
        /// <summary>
        /// Makes a guest account; answers its userObjectID, accountCode and password.
        /// </summary>
        public static Client.NetworkHandler createGuest(Action<Client.NetworkHandler, AccountInfo> callback)
        {
            return Client.instance.send("Account/createGuest", null, handle => callback(handle, handle.result<AccountInfo>()));
        }

        /// <summary>
        /// Logs in by account code or e-mail and password; answers userObjectID, accountCode,
        /// email and accessToken, which become the session of Client.
        /// </summary>
        public static Client.NetworkHandler login(Action<Client.NetworkHandler, AccountInfo> callback, string id, string password)
        {
            return Client.instance.send("Account/login", new { id, password }, handle =>
            {
                var info = handle.result<AccountInfo>();
                if (handle.isSucceed)
                {
                    Client.userObjectID = info.userObjectID;
                    Client.accessToken = info.accessToken;
                }
                callback(handle, info);
            });
        }

        /// <summary>
        /// Replaces Client.accessToken with a new one; the old one stops working.
        /// </summary>
        public static Client.NetworkHandler refreshAccessToken(Action<Client.NetworkHandler> callback)
        {
            return Client.instance.send("Account/refreshAccessToken", null, handle =>
            {
                if (handle.isSucceed)
                    Client.accessToken = handle.result<AccountInfo>().accessToken;
                callback(handle);
            });
        }
    }
}
