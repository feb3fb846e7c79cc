using System;

/// <summary>
/// Plays the background music tracks; the tracks playing are kept in a list (Count, GetAt).
/// </summary>
public static class BgmPlayer
{
    public static int Count
    {
        get { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Starts a track next to the ones that play.
    /// </summary>
    public static MiniAudioCS Play(string name, bool loop, float volume, bool streaming, bool cached)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Starts a track in place of all the others.
    /// </summary>
    public static void PlaySingle(string name, bool loop)
    {
        throw new NotImplementedException();
    }

    public static void PlaySingle(string name, bool loop, float volume, bool streaming, bool cached)
    {
        throw new NotImplementedException();
    }

    public static MiniAudioCS GetAt(int index)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The index of the playing track of that name, or -1.
    /// </summary>
    public static int FindIndex(string name)
    {
        throw new NotImplementedException();
    }

    public static void StopAll()
    {
        throw new NotImplementedException();
    }

    public static void PauseAll()
    {
        throw new NotImplementedException();
    }

    public static void ResumeAll()
    {
        throw new NotImplementedException();
    }
}
