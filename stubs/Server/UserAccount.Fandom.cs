// Stand-in game server: the fandom of an account, as the Fandom commands keep it.
using System.Collections.Generic;

namespace Server
{
    public partial class UserAccount
    {
        /// <summary>
        /// The fandom the account is a member of; 0 for none.
        /// </summary>
        public long fandomId;
        /// <summary>
        /// The fandom the account has made and is the master of; null for none.
        /// </summary>
        public FandomCommand.Fandom madeFandom;
        /// <summary>
        /// The fandoms the account has asked to join, waiting for their master.
        /// </summary>
        public List<long> fandomJoinRequests = new List<long>();
    }
}
