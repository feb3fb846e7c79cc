// Stand-in for the unity-webview plug-in's WebViewObject: no browser is built. LoadURL fetches the page over HTTP (WWW,
// so through the same proxy) and reports startLoad, then finishLoad or failLoad; SendFromPage is how the host and the
// tests send what the open view's page would send.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    // The web view open now, the one SendFromPage reaches.
    private static WebViewObject current;

    private Action<string> callback;

    // The pages loaded, the last one shown; GoBack returns to the one before.
    private readonly List<string> history = new List<string>();

    public void Init(Action<string> callback)
    {
        this.callback = callback;
        current = this;
    }

    // Margins and visibility place the native view, which is not built.
    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    public void SetVisibility(bool visibility)
    {
    }

    // A new load replaces the one running; loading the page shown again (a retry) adds no history.
    public void LoadURL(string url)
    {
        if (history.Count == 0 || history[history.Count - 1] != url)
        {
            history.Add(url);
        }
        StopAllCoroutines();
        StartCoroutine(Load(url));
    }

    public void GoBack()
    {
        if (history.Count > 1)
        {
            history.RemoveAt(history.Count - 1);
            StopAllCoroutines();
            StartCoroutine(Load(history[history.Count - 1]));
        }
    }

    private IEnumerator Load(string url)
    {
        callback("startLoad");
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            callback("failLoad");
            yield break;
        }
        callback("finishLoad");
        callback(history.Count > 1 ? "canGoBackTrue" : "canGoBackFalse");
    }

    // The game's addition: hands a message to the page. No page runs here to take it.
    public void SetEtcAction(string action)
    {
    }

    // The game's addition: closes the browser and destroys its object.
    public void Destroy()
    {
        StopAllCoroutines();
        UnityEngine.Object.Destroy(gameObject);
    }

    void OnDestroy()
    {
        if (current == this)
        {
            current = null;
        }
    }

    // The page's messages reach the game as the native view sends them: a message to this object.
    void CallFromJS(string message)
    {
        callback(message);
    }

    // The host's and the tests' entry: the open view's page sends the message. False when no web view is open.
    public static bool SendFromPage(string message)
    {
        if (!current)
        {
            return false;
        }
        current.gameObject.SendMessage("CallFromJS", message);
        return true;
    }
}
