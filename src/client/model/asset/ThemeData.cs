namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Theme table row; localeName is a locale id, the name images are URLs.
    /// </summary>
    public class ThemeData
    {
        public short code;
        public int localeName;
        public string nameImageSmall;
        public string nameImageLarge;
    }
}
