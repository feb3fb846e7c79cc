// Stand-in for the native plug-ins (MiniAudioCS audio, VideoTexCS video, SystemBridgeCS, WeChatBridgeCS, SleepTimeoutWrapper): a device without sound, video or secrets.
using System;
using UnityEngine;

public class MiniAudioCS
{
    public int Handle;
    public int UniqueKey;

    // 0 when the handle still names a live sound.
    public static int mina_is_valid(int handle, int uniqueKey)
    {
        throw new NotImplementedException();
    }

    public static float GetVolume(int handle)
    {
        throw new NotImplementedException();
    }

    public static void SetVolume(int handle, float volume)
    {
        throw new NotImplementedException();
    }

    // Stops and frees every sound.
    public static void Reset()
    {
        throw new NotImplementedException();
    }

    public void Play(float volume, float pan, float delay, bool loop)
    {
        throw new NotImplementedException();
    }

    public void Close()
    {
        throw new NotImplementedException();
    }
}

public static class VideoTexCS
{
    public static void Open(int id)
    {
        throw new NotImplementedException();
    }

    public static void Update(double deltaTime)
    {
        throw new NotImplementedException();
    }

    public static void Close()
    {
        throw new NotImplementedException();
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

public static class WeChatBridgeCS
{
    public static void InitWithAppID(string appId)
    {
        throw new NotImplementedException();
    }

    // Calls back with 0 when the image was sent.
    public static void SendImageMoments(Action<int> onResult)
    {
        throw new NotImplementedException();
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
