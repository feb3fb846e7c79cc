using System;
using UnityEngine;

/// <summary>
/// The navigation bar over the web view: back button, centre label and a progress line.
/// </summary>
public class WebViewBar : MonoBehaviour
{
    public static WebViewBar Instance { get; private set; }

    public UICache Base;

    // Centre label texts while a page loads and once it has loaded.
    public string strLoading;
    public string strLoaded;

    public void Show(int naviHeight, int loadHeight)
    {
        throw new NotImplementedException();
    }

    public void Hide()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Sets the progress line, 0 to 1.
    /// </summary>
    public void SetProgressBar(float value)
    {
        throw new NotImplementedException();
    }

    public void SetCenterLabel(string text, bool loaded)
    {
        throw new NotImplementedException();
    }

    public void SetCanGoBack(bool canGoBack)
    {
        throw new NotImplementedException();
    }
}
