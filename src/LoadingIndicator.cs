using System;
using System.Collections;
using System.Collections.Generic;
using com.quaretra.superstar.app.view;

/// <summary>
/// The busy indicator that blocks the screen while something loads. Active and Complete are
/// counted in pairs; ActiveTwo and CompleteTwo drive a second, independent indicator.
/// </summary>
public static class LoadingIndicator
{
    public static bool IsActive
    {
        get { throw new NotImplementedException(); }
    }

    public static void Active()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Like Active, but the indicator fades in instead of appearing at once.
    /// </summary>
    public static void ActiveWithSmooth()
    {
        throw new NotImplementedException();
    }

    public static void Complete()
    {
        throw new NotImplementedException();
    }

    public static void ActiveTwo()
    {
        throw new NotImplementedException();
    }

    public static void CompleteTwo()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Downloads and loads the emblem images that the indicator shows.
    /// </summary>
    public static IEnumerator OnLoadEmblems(CancellableSignal signal, List<EmblemInfo> emblems)
    {
        throw new NotImplementedException();
    }
}
