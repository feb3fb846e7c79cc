using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// A message of the post box and the item it holds; expireAt is its end in Unix ms.
    /// </summary>
    public class MessageInfo
    {
        public long objectID;
        public string title;
        public ItemCategory item;
        public int quantity;
        public long expireAt;
    }
}
