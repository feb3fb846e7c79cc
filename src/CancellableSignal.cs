using System;

/// <summary>
/// Tells a coroutine to stop: it polls IsCanceled between steps.
/// </summary>
public class CancellableSignal
{
    private Func<bool> isCanceled;

    /// <summary>
    /// isCanceled is polled by IsCanceled; parent and count are not used.
    /// </summary>
    public CancellableSignal(Func<bool> isCanceled = null, CancellableSignal parent = null, int count = 0)
    {
        this.isCanceled = isCanceled;
    }

    /// <summary>
    /// True when the signal's test says so; no signal is never canceled.
    /// </summary>
    public static bool IsCanceled(CancellableSignal signal)
    {
        return signal != null && signal.isCanceled != null && signal.isCanceled();
    }
}
