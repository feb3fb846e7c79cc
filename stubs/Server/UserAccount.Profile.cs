// Stand-in game server: the profile and wallet of an account, as Account/getProfile answers them.
namespace Server
{
    public partial class UserAccount
    {
        public string nickname;
        /// <summary>
        /// The artist code of the profile image; -1 for none.
        /// </summary>
        public short profileImage;
        public int level;
        public int accrueExp;
        public int rhythmPoint;
        public int diamond;
        public int headphone;
        public int maxRechargeableHeadphone;
        /// <summary>
        /// Server time (ms) when the next headphone comes back; 0 while they are full.
        /// </summary>
        public long headphoneRechargeTime;
        /// <summary>
        /// The last tutorial step done; -1 before the first.
        /// </summary>
        public short tutorialStep;

        /// <summary>
        /// The account as other players see it (the game's User), with the leader card of the
        /// period the answer is about; null for none.
        /// </summary>
        public object ToUser(Card leaderCard)
        {
            return new { objectID = userObjectID, nickname, profileImage, level, leaderCard };
        }

        /// <summary>
        /// A new account: the state of Data/newAccount.json.
        /// </summary>
        public static UserAccount Create()
        {
            return GameServer.ReadData<UserAccount>("newAccount");
        }
    }
}
