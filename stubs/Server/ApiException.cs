// Stand-in game server: an answer with a negative code, thrown by a handler.
using System;

namespace Server
{
    public class ApiException : Exception
    {
        public const int AccountNotFound = -1001;
        public const int WrongPassword = -1002;
        public const int DuplicateEmail = -1003;
        public const int InvalidEmail = -1004;
        public const int DuplicateNickname = -1005;
        public const int BadNickname = -1006;
        public const int InvalidCoupon = -1007;
        public const int UsedCoupon = -1008;
        public const int InvalidArtist = -1009;
        public const int InvalidToken = -2001;
        public const int OutdatedClient = -2003;

        public ApiException(int code) : base("API error " + code)
        {
            Code = code;
        }

        public int Code { get; private set; }
    }
}
