/*
 * Holds one combined delegate per key in a static dictionary, separate for each TKey and TArg
 * pair; Add and Remove rebuild that delegate, and Notify invokes it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Global keyed broadcast: Notify calls every listener added under the key.
/// </summary>
public static class BroadcastTunnel<TKey, TArg>
{
    private static readonly Dictionary<TKey, Action<TArg>> listeners = new Dictionary<TKey, Action<TArg>>();

    public static void Add(TKey key, Action<TArg> listener)
    {
        Action<TArg> current;
        // An absent key leaves current null, and null plus listener gives just listener.
        listeners.TryGetValue(key, out current);
        listeners[key] = current + listener;
    }

    public static void Remove(TKey key, Action<TArg> listener)
    {
        Action<TArg> current;
        if (listeners.TryGetValue(key, out current))
        {
            // Subtraction drops only the last matching listener, so a listener added twice needs
            // two removes.
            current -= listener;
            if (current == null)
            {
                listeners.Remove(key);
            }
            else
            {
                listeners[key] = current;
            }
        }
    }

    public static void Notify(TKey key, TArg arg)
    {
        Action<TArg> current;
        if (listeners.TryGetValue(key, out current))
        {
            // Listeners run in the order they were added; one that throws stops the rest.
            current(arg);
        }
    }
}
