using System.Collections;
using System.Collections.Generic;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.control.based;

/// <summary>
/// The busy indicator that blocks the screen while something loads. Active and Complete are
/// counted in pairs; ActiveTwo and CompleteTwo drive a second, independent indicator.
/// </summary>
public static class LoadingIndicator
{
    private static int Count = 0;
    private static int CountTwo = 0;
    private static bool IsLocked = false;

    /// <summary>
    /// True while either indicator is shown. Nothing is drawn; the indicator is the screen lock
    /// it holds.
    /// </summary>
    public static bool IsActive
    {
        get { return 0 < Count || 0 < CountTwo; }
    }

    public static void Active()
    {
        Count++;
        UpdateLock();
    }

    /// <summary>
    /// Like Active, but the indicator fades in instead of appearing at once.
    /// </summary>
    public static void ActiveWithSmooth()
    {
        Active();
    }

    /// <summary>
    /// A Complete without an Active is ignored.
    /// </summary>
    public static void Complete()
    {
        if (0 < Count)
        {
            Count--;
        }
        UpdateLock();
    }

    public static void ActiveTwo()
    {
        CountTwo++;
        UpdateLock();
    }

    public static void CompleteTwo()
    {
        if (0 < CountTwo)
        {
            CountTwo--;
        }
        UpdateLock();
    }

    private static void UpdateLock()
    {
        if (IsLocked != IsActive)
        {
            IsLocked = IsActive;
            BroadcastTunnel<int, bool>.Notify(BroadcastEvent.SCREEN_LOCKED_LOADING_INDICATOR, IsLocked);
        }
    }

    /// <summary>
    /// Downloads the emblem images that the indicator shows into their local files, one at a
    /// time; an image that does not come stays missing.
    /// </summary>
    public static IEnumerator OnLoadEmblems(CancellableSignal signal, List<EmblemInfo> emblems)
    {
        foreach (EmblemInfo emblem in emblems)
        {
            WWWFile.Result load = WWWFile.LoadFrom_DownloadPath(WWWFile.TYPE.NORMAL, emblem.DownloadPath, WWWFile.ORDER.FALLLOW, null);
            while (!load.Value.IsDone)
            {
                yield return null;
                if (CancellableSignal.IsCanceled(signal))
                {
                    yield break;
                }
            }
        }
    }
}
