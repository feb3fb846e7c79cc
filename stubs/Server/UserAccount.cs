// Stand-in game server: the state it keeps for one account (Data/accounts.json seeds them).
namespace Server
{
    public partial class UserAccount
    {
        public long userObjectID;
        public string accountCode;
        public string email;
        public string password;
        public string accessToken;
        // The device the guest account was made for.
        public string deviceId;
    }
}
