/// <summary>
/// Plays the short UI sound effects by name.
/// </summary>
public static class SoundFx
{
    public static void Play(string name)
    {
        Play(name, 1f);
    }

    public static void Play(string name, float volume)
    {
        new MiniAudioCS().Play(volume, 0f, 0f, false);
    }
}
