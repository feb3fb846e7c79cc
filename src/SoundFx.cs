using System;

/// <summary>
/// Plays the short UI sound effects by name.
/// </summary>
public static class SoundFx
{
    public static void Play(string name)
    {
        throw new NotImplementedException();
    }

    public static void Play(string name, float volume)
    {
        throw new NotImplementedException();
    }
}
