// Stand-in for the native plug-ins (MiniAudioCS audio, VideoTexCS video, SystemBridgeCS, WeChatBridgeCS, SleepTimeoutWrapper): a device without sound, video or secrets.
using System;
using UnityEngine;

// A silent sound handle: it lives from its creation until Close or Reset; a sound that does not
// loop ends at once, since every clip is blank.
public class MiniAudioCS
{
    private static readonly System.Collections.Generic.Dictionary<int, MiniAudioCS> Live = new System.Collections.Generic.Dictionary<int, MiniAudioCS>();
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

// The video decoder: it keeps whether it is open and how far it was advanced; nothing is decoded
// or drawn.
public static class VideoTexCS
{
    public static bool IsOpened { get; private set; }
    public static double PlayTime { get; private set; }

    public static void Open(int id)
    {
        IsOpened = true;
        PlayTime = 0;
    }

    public static void Update(double deltaTime)
    {
        if (IsOpened)
        {
            PlayTime += deltaTime;
        }
    }

    public static void Close()
    {
        IsOpened = false;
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

// The WeChat SDK: nothing is posted; a share of an app that registered its id is reported done.
public static class WeChatBridgeCS
{
    private static string appId;

    public static void InitWithAppID(string appId)
    {
        WeChatBridgeCS.appId = appId;
    }

    // Calls back with 0 when the image was sent, -1 when no app id was registered.
    public static void SendImageMoments(Action<int> onResult)
    {
        onResult(appId == null ? -1 : 0);
    }
}

public static class SleepTimeoutWrapper
{
    public static void SetNeverSleep()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public static void SetSystemSetting()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
}
