using System;
using System.Collections.Generic;
using UnityEngine;
using sdkplugin;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.client;
using com.quaretra.superstar.client.command;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// The account session: login state, channel and access token. The account the device logs
    /// in with (account code or e-mail, and password) is kept in PlayerPrefs for LoginAuto.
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

        public enum SIGN_UP_RESULT
        {
            Ok,
            EmailDuplicated,
            EmailInvalid,
            Except,
        }

        public enum CHANGE_EMAIL_RESULT
        {
            Ok,
            EmailDuplicated,
            EmailInvalid,
            PasswordInvalid,
            Except,
        }

        public enum CHANGE_PASSWORD_RESULT
        {
            Ok,
            Except,
        }

        private const string PREFS_ACCOUNT_ID = "account_id";
        private const string PREFS_ACCOUNT_PASSWORD = "account_password";

        public static bool IsLogined { get; private set; }

        public static int ChannelIdNumber { get; private set; }

        public static string ChannelId { get; private set; }

        public static string AccountCode { get; private set; }

        /// <summary>
        /// An account with an e-mail; a guest has none.
        /// </summary>
        public static bool IsRegularMember { get; private set; }

        /// <summary>
        /// Starts a new session: nobody is logged in, and the channel is the one of the device's
        /// channel SDK. The game's own accounts, without a channel, are channel 0.
        /// </summary>
        public static void Open()
        {
            IsLogined = false;
            AccountCode = null;
            IsRegularMember = false;
            ChannelId = PluginUser.getInstance().getChannelId();
            ChannelIdNumber = string.IsNullOrEmpty(ChannelId) ? 0 : int.Parse(ChannelId);
        }

        /// <summary>
        /// Logs in by account code or e-mail and password; on Ok the account is kept on the device.
        /// </summary>
        public static void Login(string id, string password, Action<LOGIN_RESULT> callback)
        {
            Account.login((handle, info) =>
            {
                if (handle.isSucceed)
                {
                    IsLogined = true;
                    AccountCode = info.accountCode;
                    IsRegularMember = !string.IsNullOrEmpty(info.email);
                    KeepAccount(id, password);
                    // The ticker's socket is the session's: a new login replaces it, and
                    // SystemControl.Reset closes it.
                    NotificationControl.Disconnect();
                    NotificationControl.Connect();
                }
                callback(ToLoginResult(handle));
            }, id, password);
        }

        /// <summary>
        /// Makes a guest account for this device on the server and logs in with it.
        /// </summary>
        public static void CreateGuest(Action<LOGIN_RESULT> callback)
        {
            Account.createGuest((handle, info) =>
            {
                if (handle.isSucceed)
                {
                    Login(info.accountCode, info.password, callback);
                }
                else
                {
                    callback(LOGIN_RESULT.Except);
                }
            }, Setting.UUID);
        }

        /// <summary>
        /// Logs in with the account kept on the device; UserNotFound when none is kept. The list
        /// is of login rewards, which the login answer does not carry (null).
        /// </summary>
        public static void LoginAuto(Action<LOGIN_RESULT, List<ProvideControl.Data>> callback)
        {
            if (!PlayerPrefs.HasKey(PREFS_ACCOUNT_ID))
            {
                callback(LOGIN_RESULT.UserNotFound, null);
                return;
            }
            Login(PlayerPrefs.GetString(PREFS_ACCOUNT_ID), PlayerPrefs.GetString(PREFS_ACCOUNT_PASSWORD), result => callback(result, null));
        }

        private static LOGIN_RESULT ToLoginResult(Client.NetworkHandler handle)
        {
            if (handle.isSucceed)
            {
                return LOGIN_RESULT.Ok;
            }
            switch (handle.code)
            {
                case -1001:
                    return LOGIN_RESULT.UserNotFound;
                case -1002:
                    return LOGIN_RESULT.AuthFailed;
                default:
                    return LOGIN_RESULT.Except;
            }
        }

        /// <summary>
        /// Makes the guest a member with the e-mail and password, which the device then logs in
        /// with.
        /// </summary>
        public static void SignUp(string email, string password, Action<SIGN_UP_RESULT> callback)
        {
            Account.signUp(handle =>
            {
                if (handle.isSucceed)
                {
                    IsRegularMember = true;
                    KeepAccount(email, password);
                    callback(SIGN_UP_RESULT.Ok);
                    return;
                }
                switch (handle.code)
                {
                    case -1003:
                        callback(SIGN_UP_RESULT.EmailDuplicated);
                        break;
                    case -1004:
                        callback(SIGN_UP_RESULT.EmailInvalid);
                        break;
                    default:
                        callback(SIGN_UP_RESULT.Except);
                        break;
                }
            }, email, password);
        }

        /// <summary>
        /// Changes the member's e-mail, confirmed by the password; the device logs in with the new
        /// e-mail.
        /// </summary>
        public static void ChangeEmail(string email, string password, Action<CHANGE_EMAIL_RESULT> callback)
        {
            Account.changeEmail(handle =>
            {
                if (handle.isSucceed)
                {
                    KeepAccount(email, password);
                    callback(CHANGE_EMAIL_RESULT.Ok);
                    return;
                }
                switch (handle.code)
                {
                    case -1002:
                        callback(CHANGE_EMAIL_RESULT.PasswordInvalid);
                        break;
                    case -1003:
                        callback(CHANGE_EMAIL_RESULT.EmailDuplicated);
                        break;
                    case -1004:
                        callback(CHANGE_EMAIL_RESULT.EmailInvalid);
                        break;
                    default:
                        callback(CHANGE_EMAIL_RESULT.Except);
                        break;
                }
            }, email, password);
        }

        /// <summary>
        /// Changes the password, confirmed by the current one; the device logs in with the new one.
        /// </summary>
        public static void ChangePassword(string password, string newPassword, Action<CHANGE_PASSWORD_RESULT> callback)
        {
            Account.changePassword(handle =>
            {
                if (handle.isSucceed)
                {
                    KeepAccount(PlayerPrefs.GetString(PREFS_ACCOUNT_ID), newPassword);
                }
                callback(handle.isSucceed ? CHANGE_PASSWORD_RESULT.Ok : CHANGE_PASSWORD_RESULT.Except);
            }, password, newPassword);
        }

        private static void KeepAccount(string id, string password)
        {
            PlayerPrefs.SetString(PREFS_ACCOUNT_ID, id);
            PlayerPrefs.SetString(PREFS_ACCOUNT_PASSWORD, password);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Ends the session on the server and forgets the account kept on the device; the game
        /// goes back to the title, which offers a new game or a login.
        /// </summary>
        public static void Logout()
        {
            Account.logout(handle =>
            {
                ClearAccount();
                IsLogined = false;
                SystemControl.Reset();
            });
        }

        /// <summary>
        /// Forgets the account kept on the device.
        /// </summary>
        public static void ClearAccount()
        {
            PlayerPrefs.DeleteKey(PREFS_ACCOUNT_ID);
            PlayerPrefs.DeleteKey(PREFS_ACCOUNT_PASSWORD);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Forgets the channel's account. The channel sign-in logs in with the account kept on the
        /// device, which ClearAccount forgets, and the channel SDK keeps none here: nothing is left.
        /// </summary>
        public static void ClearChannelAccount()
        {
        }

        /// <summary>
        /// Asks the server for a new access token for Client.accessToken.
        /// </summary>
        public static void RefreshAccessToken(Action<REFRESH_ACCESS_TOKEN_RESULT> callback)
        {
            Account.refreshAccessToken(handle =>
            {
                callback(handle.isSucceed ? REFRESH_ACCESS_TOKEN_RESULT.Ok : REFRESH_ACCESS_TOKEN_RESULT.Except);
            });
        }
    }
}
