// Stand-in game server: the Account commands of the profile popup (sign-up of a guest, e-mail,
// password, nickname, profile image, logout).
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Server
{
    public static partial class AccountCommand
    {
        /// <summary>
        /// Makes the session's guest a member who logs in with the e-mail and password.
        /// </summary>
        public static object signUp(Request request)
        {
            var account = request.Account;
            account.email = NewEmail(request);
            account.password = request.Param<string>("password");
            return null;
        }

        /// <summary>
        /// A new e-mail for the account, confirmed by its password.
        /// </summary>
        public static object changeEmail(Request request)
        {
            var account = CheckPassword(request);
            account.email = NewEmail(request);
            return null;
        }

        public static object changePassword(Request request)
        {
            CheckPassword(request).password = request.Param<string>("newPassword");
            return null;
        }

        /// <summary>
        /// Refuses an empty name, a bad word of the game's word table (strict words anywhere in the
        /// name, the others as the whole name) and a name another account has.
        /// </summary>
        public static object changeNickname(Request request)
        {
            var account = request.Account;
            string nickname = request.Param<string>("nickname");
            if (string.IsNullOrEmpty(nickname) || Missions.Table("BadNicknameData").Any(w => (bool)w["strict"] ? nickname.Contains((string)w["keyword"]) : nickname == (string)w["keyword"]))
                throw new ApiException(ApiException.BadNickname);
            if (request.Server.Accounts.Values.Any(a => a != account && a.nickname == nickname))
                throw new ApiException(ApiException.DuplicateNickname);
            account.nickname = nickname;
            return null;
        }

        /// <summary>
        /// The face of the profile: an artist of the game's table.
        /// </summary>
        public static object changeProfileImage(Request request)
        {
            var account = request.Account;
            short profileImage = request.Param<short>("profileImage");
            if (Missions.FindRow("ArtistControl.Data", "code", profileImage) == null)
                throw new ApiException(ApiException.InvalidArtist);
            account.profileImage = profileImage;
            return null;
        }

        /// <summary>
        /// Ends the session: its access token stops working.
        /// </summary>
        public static object logout(Request request)
        {
            request.Account.accessToken = null;
            return null;
        }

        static UserAccount CheckPassword(Request request)
        {
            var account = request.Account;
            if (account.password != request.Param<string>("password"))
                throw new ApiException(ApiException.WrongPassword);
            return account;
        }

        /// <summary>
        /// The "email" of the request: well formed, and no account has it.
        /// </summary>
        static string NewEmail(Request request)
        {
            string email = request.Param<string>("email");
            if (email == null || !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                throw new ApiException(ApiException.InvalidEmail);
            if (request.Server.Accounts.Values.Any(a => a.email == email))
                throw new ApiException(ApiException.DuplicateEmail);
            return email;
        }
    }
}
