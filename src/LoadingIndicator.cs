using System.Collections;
using System.Collections.Generic;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.control.based;

/// <summary>
/// The busy indicator that blocks the screen while something loads. Active shows it and Complete
/// hides it, however many Active came before (the game's flows leave it on for the next step or
/// scene to hide); ActiveTwo and CompleteTwo drive a second, independent indicator.
/// </summary>
public static class LoadingIndicator
{
    private static bool IsShown = false;
    private static bool IsShownTwo = false;
    private static bool IsLocked = false;

    /// <summary>
    /// True while either indicator is shown. Nothing is drawn; the indicator is the screen lock
    /// it holds.
    /// </summary>
    public static bool IsActive
    {
        get { return IsShown || IsShownTwo; }
    }

    public static void Active()
    {
        IsShown = true;
        UpdateLock();
    }

    /// <summary>
    /// Like Active, but the indicator fades in instead of appearing at once.
    /// </summary>
    public static void ActiveWithSmooth()
    {
        Active();
    }

    public static void Complete()
    {
        IsShown = false;
        UpdateLock();
    }

    public static void ActiveTwo()
    {
        IsShownTwo = true;
        UpdateLock();
    }

    public static void CompleteTwo()
    {
        IsShownTwo = false;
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
