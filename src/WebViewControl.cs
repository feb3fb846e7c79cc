/*
 * Keeps one shared web view and the loading state that goes with it, all in static members. Show
 * creates the view when there is none, sends the page's messages to EventsByWebview subscribers,
 * places the view below the navigation bar and loads the URL. LoadURL stores the URL and gives it
 * to any EventsByClient subscribers; only when there are none does it load the URL at once, so a
 * subscriber must call LoadChangedURL itself. Hide destroys the view, resumes paused BGM, hides
 * the bar and runs the stored OnHide callback.
 */
using System;

using com.quaretra.superstar.app;
using com.quaretra.superstar.app.view;

public class WebViewControl
{
    /// <summary>
    /// Null whenever the view is hidden, because Hide destroys it and Show builds a new one.
    /// </summary>
    public static WebViewObject WebViewObject;
    private static bool _visibility = false;
    private static bool _isPauseBgm = false;

    private static event Action<string> eventsByWebview;
    public static event Action<string> EventsByWebview{
        add{ eventsByWebview += value; }
        remove{ eventsByWebview -= value; }
    }

    private static event Action<string> eventsByClient;
    public static event Action<string> EventsByClient{
        add{ eventsByClient += value; }
        remove{ eventsByClient -= value; }
    }

    public static bool Visibility{
        get{ return _visibility; }
        set{ 
            _visibility = value;
            WebViewObject.SetVisibility(value);
        }
    }

    /// <summary>
    /// Each set pauses or resumes all BGM, even when the value does not change.
    /// </summary>
    public static bool IsPauseBgm{
        get{ return _isPauseBgm; }
        set{ 
            _isPauseBgm = value;
            if(value)
                BgmPlayer.PauseAll();
            else
                BgmPlayer.ResumeAll();
        }
    }

    public static bool IsShow()
    {
        return Visibility;
    }

    public static void SetEtcAction(string msg)
    {
        WebViewObject.SetEtcAction(msg);
    }

    public static void Show(string url, Action onHide)
    {
        // The callback is kept after Hide runs it, so a later Show(url) without a callback runs
        // the same one again.
        OnHide = onHide;
        Show(url);
    }

    public static void Show(string url)
    {
        // Resetting the count here gives each Show exactly one automatic retry through
        // ReLoadProcess.
        retryCount = 0;
        LoadingIndicator.Active();
        if(WebViewObject == null){
            WebViewObject = new UnityEngine.GameObject("WebViewObject").AddComponent<WebViewObject>();
            WebViewObject.Init(
                (msg) => {
                    if(eventsByWebview!=null){
                        eventsByWebview(msg);
                    }
                }
            );

            // The top margin is the bar height scaled by ScreenEx.ratio, for example 64 * 1.5 =
            // 96.
            WebViewObject.SetMargins(0, (int)(naviHeight * ScreenEx.ratio), 0, 0);
            WebViewBar.Instance.Show(naviHeight, loadHeight);
        }
        LoadURL(url);
        Visibility = true;
    }

    public static int naviHeight = 64;
    public static int loadHeight = 4;
    private static string loadUrl = string.Empty;
    /// <summary>
    /// The first call after a Show reloads loadUrl and returns true; every later call returns
    /// false, and the caller then hides the view.
    /// </summary>
    public static bool ReLoadProcess()
    {
        if(retryCount == 0)
        {
            ++retryCount;
            ShowRetry();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Reloads the last URL, building a new view through Show if Hide has already destroyed the old
    /// one.
    /// </summary>
    public static void ShowRetry()
    {
        if(WebViewObject != null){
            LoadURL(loadUrl);
        }
        else{
            Show(loadUrl);
        }
    }

    private static Action OnHide;
    private static int retryCount = 0;
    public static void Hide()
    {
        Visibility = false;
        if(WebViewObject != null)
        {
            WebViewObject.Destroy();
            WebViewObject = null;
        }
        if(IsPauseBgm)
        {
            IsPauseBgm = false;
        }

        WebViewBar.Instance.Hide();
        
        if(OnHide != null)
            OnHide();
        LoadingIndicator.Complete();

    }

    private static void LoadURL(string strUrl)
    {
        // Stored before it is passed to subscribers so a retry can reload it; LoadChangedURL then
        // replaces it with the URL that is actually loaded.
        loadUrl = strUrl;
        if(eventsByClient!=null){
            eventsByClient(strUrl);
        }
        else{
            LoadChangedURL(strUrl);
        }
    }   
    public static void LoadChangedURL(string strUrl)
    {
        loadUrl = strUrl;
        WebViewObject.LoadURL(strUrl);
    }   
}
