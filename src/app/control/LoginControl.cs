using System;
using System.Collections.Generic;
using com.quaretra.superstar.app.control.contents;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// The account session: login state, channel and access token.
    /// </summary>
    public static class LoginControl
    {
        public enum LOGIN_RESULT
        {
            Ok,
            UserNotFound,
            AuthFailed,
            Except,
        }

        public enum REFRESH_ACCESS_TOKEN_RESULT
        {
            Ok,
            Except,
        }

        public static bool IsLogined { get; private set; }

        public static int ChannelIdNumber { get; private set; }

        public static string ChannelId { get; private set; }

        public static string AccountCode { get; private set; }

        public static bool IsRegularMember { get; private set; }

        public static void Open()
        {
            throw new NotImplementedException();
        }

        public static void LoginAuto(Action<LOGIN_RESULT, List<ProvideControl.Data>> callback)
        {
            throw new NotImplementedException();
        }

        public static void Logout()
        {
            throw new NotImplementedException();
        }

        public static void ClearAccount()
        {
            throw new NotImplementedException();
        }

        public static void ClearChannelAccount()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Asks the server for a new access token for Client.accessToken.
        /// </summary>
        public static void RefreshAccessToken(Action<REFRESH_ACCESS_TOKEN_RESULT> callback)
        {
            throw new NotImplementedException();
        }
    }
}
