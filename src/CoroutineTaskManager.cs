using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that has no MonoBehaviour of its own.
/// </summary>
public static class CoroutineTaskManager
{
    public static Coroutine AddTask(IEnumerator task)
    {
        throw new NotImplementedException();
    }

    public static void RemoveTask(Coroutine task)
    {
        throw new NotImplementedException();
    }
}
