using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The server picker of test builds: lists the servers to choose from and keeps the choice,
/// optionally with custom API and notice addresses.
/// </summary>
public static class ServerSetManager
{
    /// <summary>
    /// The chosen server type, -1 while none is chosen.
    /// </summary>
    public static int serverValue = -1;

    /// <summary>
    /// Addresses that replace the chosen server's when set (by the tester, before the choice).
    /// </summary>
    public static string serverCustomApiURL;
    public static string serverCustomNoticeURL;

    /// <summary>
    /// The servers to choose from, by name; a name registered again keeps its first place.
    /// </summary>
    private static readonly Dictionary<string, int> servers = new Dictionary<string, int>();

    public static void AddServerSet(string name, int value)
    {
        servers[name] = value;
    }

    /// <summary>
    /// Shows the picker: one button a server ("ServerSetManager/&lt;name&gt;"); onChosen runs once
    /// a server is chosen.
    /// </summary>
    public static void OpenGUI(Action onChosen)
    {
        var gui = new GameObject("ServerSetManager");
        gui.AddComponent<Picker>().onChosen = onChosen;
        foreach (var server in servers)
        {
            var button = new GameObject(server.Key);
            button.transform.parent = gui.transform;
            button.AddComponent<BoxCollider>();
            var message = button.AddComponent<UIButtonMessage>();
            message.target = gui;
            message.functionName = "OnChoose";
        }
    }

    private class Picker : MonoBehaviour
    {
        public Action onChosen;

        void OnChoose(GameObject button)
        {
            serverValue = servers[button.name];
            Destroy(gameObject);
            onChosen();
        }
    }
}
