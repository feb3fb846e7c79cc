namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// An account as the Account requests answer it: password only on guest sign-up, accessToken
    /// only on login.
    /// </summary>
    public class AccountInfo
    {
        public long userObjectID;
        public string accountCode;
        public string email;
        public string password;
        public string accessToken;
    }
}
