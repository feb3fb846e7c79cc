using UnityEngine;
using com.quaretra.superstar.app.control;

/// <summary>
/// The navigation bar over the web view: back button, centre label, close button and a progress
/// line. It lives in the game's panels and hands the web view's messages and URLs to
/// WebViewEventControl while it exists.
/// </summary>
public class WebViewBar : MonoBehaviour
{
    public static WebViewBar Instance { get; private set; }

    public UICache Base;
    public UISprite Background;
    public UIFilledSprite ProgressBar;
    public UILabel CenterLabel;
    public GameObject LoadingIcon;
    public GameObject BtnBack;

    // Centre label texts while a page loads and once it has loaded.
    public string strLoading;
    public string strLoaded;

    void Awake()
    {
        Instance = this;
        WebViewControl.EventsByWebview += WebViewEventControl.MessageFromWebViewProcess;
        WebViewControl.EventsByClient += WebViewEventControl.UrlFromClientProcess;
    }

    void OnDestroy()
    {
        WebViewControl.EventsByWebview -= WebViewEventControl.MessageFromWebViewProcess;
        WebViewControl.EventsByClient -= WebViewEventControl.UrlFromClientProcess;
    }

    /// <summary>
    /// Shows the bar naviHeight high over a new web view, with a progress line loadHeight high.
    /// </summary>
    public void Show(int naviHeight, int loadHeight)
    {
        Base.gameObject.SetActive(true);
        Background.transform.localScale = new Vector3(NGUIPosition.Width, naviHeight, 1f);
        ProgressBar.transform.localScale = new Vector3(NGUIPosition.Width, loadHeight, 1f);
        SetProgressBar(0f);
        SetCenterLabel(strLoading, false);
        SetCanGoBack(false);
    }

    public void Hide()
    {
        Base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the progress line, 0 to 1.
    /// </summary>
    public void SetProgressBar(float value)
    {
        ProgressBar.fillAmount = value;
    }

    /// <summary>
    /// The loading icon turns while the page is not loaded.
    /// </summary>
    public void SetCenterLabel(string text, bool loaded)
    {
        CenterLabel.text = text;
        LoadingIcon.SetActive(!loaded);
    }

    public void SetCanGoBack(bool canGoBack)
    {
        BtnBack.SetActive(canGoBack);
    }

    private void OnBack()
    {
        SoundFx.Play(AssetControl.SOUND_SELECT);
        WebViewControl.WebViewObject.GoBack();
    }

    private void OnClose()
    {
        SoundFx.Play(AssetControl.SOUND_CLOSE);
        WebViewControl.Hide();
    }
}
