using System.Collections.Generic;

namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// The player's songs as Music/getMusicList answers them: the records and the codes of the
    /// songs still locked for the player.
    /// </summary>
    public class MusicList
    {
        public List<MusicRecord> records;
        public List<short> lockedMusics;
    }
}
