using System.Collections.Generic;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// A fandom of an artist group and its members.
    /// </summary>
    public class FandomData
    {
        public long fandomId;
        public string name;
        public short groupId;
        public List<FandomMember> members;
    }
}
