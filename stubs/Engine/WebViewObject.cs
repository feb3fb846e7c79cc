// Stand-in for the unity-webview plug-in's WebViewObject: the in-app browser that tells the game what its page sends.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public void Init(Action<string> callback)
    {
        throw new NotImplementedException();
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        throw new NotImplementedException();
    }

    public void SetVisibility(bool visibility)
    {
        throw new NotImplementedException();
    }

    public void LoadURL(string url)
    {
        throw new NotImplementedException();
    }

    // The game's addition: hands a message to the page.
    public void SetEtcAction(string action)
    {
        throw new NotImplementedException();
    }

    // The game's addition: closes the browser and destroys its object.
    public void Destroy()
    {
        throw new NotImplementedException();
    }
}
