using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that has no MonoBehaviour of its own.
/// </summary>
public static class CoroutineTaskManager
{
    /// <summary>
    /// The object that runs the tasks; made on first use and kept across scenes.
    /// </summary>
    private class Runner : MonoBehaviour
    {
    }

    private static Runner runner;

    private static Runner Instance
    {
        get
        {
            // Made again when the old one is gone with its world.
            if (!runner)
            {
                var go = new GameObject("CoroutineTaskManager");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            return runner;
        }
    }

    public static Coroutine AddTask(IEnumerator task)
    {
        return Instance.StartCoroutine(task);
    }

    public static void RemoveTask(Coroutine task)
    {
        Instance.StopCoroutine(task);
    }
}
