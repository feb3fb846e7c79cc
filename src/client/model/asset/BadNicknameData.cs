namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Banned word table row. strict matches anywhere in a nickname, otherwise the whole
    /// nickname; wordFilter marks words masked in text.
    /// </summary>
    public class BadNicknameData
    {
        public string keyword;
        public bool strict;
        public bool wordFilter;
    }
}
