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
        /// Makes a guest account for the device id; answers its accountCode and password.
        /// </summary>
        public static Client.NetworkHandler createGuest(Action<Client.NetworkHandler, AccountInfo> callback, string deviceId)
        {
            return Client.instance.send("Account/createGuest", new { deviceId }, handle => callback(handle, handle.result<AccountInfo>()));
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
        /// The profile and wallet of the signed-in player.
        /// </summary>
        public static Client.NetworkHandler getProfile(Action<Client.NetworkHandler, UserProfile> callback)
        {
            return Client.instance.send("Account/getProfile", null, handle => callback(handle, handle.result<UserProfile>()));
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

        /// <summary>
        /// Makes the signed-in guest a member with this e-mail and password.
        /// </summary>
        public static Client.NetworkHandler signUp(Action<Client.NetworkHandler> callback, string email, string password)
        {
            return Client.instance.send("Account/signUp", new { email, password }, callback);
        }

        /// <summary>
        /// Changes the member's e-mail; password is the account's password.
        /// </summary>
        public static Client.NetworkHandler changeEmail(Action<Client.NetworkHandler> callback, string email, string password)
        {
            return Client.instance.send("Account/changeEmail", new { email, password }, callback);
        }

        public static Client.NetworkHandler changePassword(Action<Client.NetworkHandler> callback, string password, string newPassword)
        {
            return Client.instance.send("Account/changePassword", new { password, newPassword }, callback);
        }

        public static Client.NetworkHandler changeNickname(Action<Client.NetworkHandler> callback, string nickname)
        {
            return Client.instance.send("Account/changeNickname", new { nickname }, callback);
        }

        /// <summary>
        /// Makes the artist (code) the face of the profile.
        /// </summary>
        public static Client.NetworkHandler changeProfileImage(Action<Client.NetworkHandler> callback, short profileImage)
        {
            return Client.instance.send("Account/changeProfileImage", new { profileImage }, callback);
        }

        /// <summary>
        /// Ends the session: its access token stops working.
        /// </summary>
        public static Client.NetworkHandler logout(Action<Client.NetworkHandler> callback)
        {
            return Client.instance.send("Account/logout", null, callback);
        }
    }
}
