using System;

/// <summary>
/// Tells a coroutine to stop: it polls IsCanceled between steps.
/// </summary>
public class CancellableSignal
{
    private Func<bool> isCanceled;
    private CancellableSignal parent;
    private int count;

    /// <summary>
    /// isCanceled is polled by IsCanceled; parent and count are kept for it too.
    /// </summary>
    public CancellableSignal(Func<bool> isCanceled = null, CancellableSignal parent = null, int count = 0)
    {
        this.isCanceled = isCanceled;
        this.parent = parent;
        this.count = count;
    }

    /// <summary>
    /// True when the signal's test says so, or its parent's does; no signal is never canceled.
    /// </summary>
    public static bool IsCanceled(CancellableSignal signal)
    {
        if (signal == null)
        {
            return false;
        }
        return (signal.isCanceled != null && signal.isCanceled()) || IsCanceled(signal.parent);
    }
}
