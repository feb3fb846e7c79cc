using System.Collections.Generic;

/// <summary>
/// Plays the background music tracks; the tracks playing are kept in a list (Count, GetAt).
/// </summary>
public static class BgmPlayer
{
    private static readonly List<string> Names = new List<string>();
    private static readonly List<MiniAudioCS> Tracks = new List<MiniAudioCS>();

    public static int Count
    {
        get { return Tracks.Count; }
    }

    /// <summary>
    /// Starts a track next to the ones that play.
    /// </summary>
    public static MiniAudioCS Play(string name, bool loop, float volume, bool streaming, bool cached)
    {
        var audio = new MiniAudioCS();
        audio.Play(volume, 0f, 0f, loop);
        Names.Add(name);
        Tracks.Add(audio);
        return audio;
    }

    /// <summary>
    /// Starts a track in place of all the others; music is streamed and kept cached.
    /// </summary>
    public static void PlaySingle(string name, bool loop)
    {
        PlaySingle(name, loop, 1f, true, true);
    }

    public static void PlaySingle(string name, bool loop, float volume, bool streaming, bool cached)
    {
        StopAll();
        Play(name, loop, volume, streaming, cached);
    }

    public static MiniAudioCS GetAt(int index)
    {
        return Tracks[index];
    }

    /// <summary>
    /// The index of the playing track of that name, or -1.
    /// </summary>
    public static int FindIndex(string name)
    {
        return Names.IndexOf(name);
    }

    public static void StopAll()
    {
        foreach (var audio in Tracks)
        {
            audio.Close();
        }
        Names.Clear();
        Tracks.Clear();
    }

    public static void PauseAll()
    {
        foreach (var audio in Tracks)
        {
            audio.Pause();
        }
    }

    public static void ResumeAll()
    {
        foreach (var audio in Tracks)
        {
            audio.Resume();
        }
    }
}
