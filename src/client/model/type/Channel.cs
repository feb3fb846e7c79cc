namespace com.quaretra.superstar.client.model.type
{
    /// <summary>
    /// Platform channel of a build; VersionControl maps each value to a short code.
    /// </summary>
    public enum Channel
    {
        UNITY3D,
        IOS,
        ANDROID,
        TEST,
        QA_MAIN
    }
}
