namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Theme bonus table row, keyed by theme level (from 1): the bonus of that level.
    /// </summary>
    public class ThemeAbilityData
    {
        public short code;
        public int value;
    }
}
