namespace com.quaretra.superstar.client.model.type
{
    /// <summary>
    /// Language of a build or a table row; compared as a short with LocaleControl.LanguageCode.
    /// No value is named by the code yet.
    /// </summary>
    public enum Language
    {
    }
}
