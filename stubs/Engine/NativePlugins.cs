// Stand-in for the native plug-ins (MiniAudioCS audio, VideoTexCS video, SystemBridgeCS, WeChatBridgeCS, SleepTimeoutWrapper): a device without sound, video or secrets.
using System;
using System.Collections.Generic;

// A silent sound handle: it lives from its creation until Close or Reset; a sound that does not
// loop ends at once, since every clip is blank.
public class MiniAudioCS
{
    private static readonly Dictionary<int, MiniAudioCS> Live = new Dictionary<int, MiniAudioCS>();
    private static int lastHandle;

    public int Handle;
    public int UniqueKey;
    private float volume;

    public MiniAudioCS()
    {
        Handle = ++lastHandle;
        UniqueKey = Handle;
        Live[Handle] = this;
    }

    // 0 when the handle still names a live sound.
    public static int mina_is_valid(int handle, int uniqueKey)
    {
        MiniAudioCS audio;
        return Live.TryGetValue(handle, out audio) && audio.UniqueKey == uniqueKey ? 0 : -1;
    }

    public static float GetVolume(int handle)
    {
        return Live[handle].volume;
    }

    public static void SetVolume(int handle, float volume)
    {
        Live[handle].volume = volume;
    }

    // Stops and frees every sound.
    public static void Reset()
    {
        Live.Clear();
    }

    public void Play(float volume, float pan, float delay, bool loop)
    {
        this.volume = volume;
        if (!loop)
        {
            Live.Remove(Handle);
        }
    }

    public void Close()
    {
        Live.Remove(Handle);
    }

    // True from Pause until Resume.
    public bool IsPaused { get; private set; }

    public void Pause()
    {
        IsPaused = true;
    }

    public void Resume()
    {
        IsPaused = false;
    }
}

// The video decoder: nothing is decoded or drawn.
public static class VideoTexCS
{
    public static void Open(int id)
    {
    }

    public static void Update(double deltaTime)
    {
    }

    public static void Close()
    {
    }
}

public static class SystemBridgeCS
{
    public static string BundleVersion
    {
        get { return "1.0.0"; }
    }

    public static int BundleVersionCode
    {
        get { return 1; }
    }

    // Secrets kept in native code; the stand-in has none to give.
    public static string CopyStringManaged(int id, int maxLength)
    {
        return null;
    }
}

// The WeChat SDK: nothing is posted; a share is reported done.
public static class WeChatBridgeCS
{
    public static void InitWithAppID(string appId)
    {
    }

    // Calls back with 0, as for an image sent.
    public static void SendImageMoments(Action<int> onResult)
    {
        onResult(0);
    }
}

// The screen's sleep setting: this device has none to set.
public static class SleepTimeoutWrapper
{
    public static void SetNeverSleep()
    {
    }

    public static void SetSystemSetting()
    {
    }
}
