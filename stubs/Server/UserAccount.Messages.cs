// Stand-in game server: the post box of an account, as the Message commands keep it.
using System.Collections.Generic;

namespace Server
{
    public partial class UserAccount
    {
        /// <summary>
        /// A message holding an item of the wallet (the game's ItemCategory).
        /// </summary>
        public class Message
        {
            /// <summary>
            /// 0 until the message is first listed (the data files give none).
            /// </summary>
            public long objectID;
            public string title;
            public int item;
            public int quantity;
            /// <summary>
            /// End of the message in Unix ms; 0 until it is first listed.
            /// </summary>
            public long expireAt;
        }

        /// <summary>
        /// The messages not received yet.
        /// </summary>
        public List<Message> messages = new List<Message>();
    }
}
