/*
 * Handles the two-way traffic between the game and the web view. MessageFromWebViewProcess takes
 * fixed status strings from the page: load start and finish, back-button state, reload and
 * failure. Any other string is decrypted into a list of URIs, and each one is sent on by its
 * scheme. The load state it writes, together with a shared mutable signal object, drives the
 * ProgressBar coroutine that fills the bar at the top. UrlFromClientProcess reads query parameters
 * such as title, bgm and req=data before loading. For req=data it first refreshes the access token
 * and places the encrypted user ID and token in the URL.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Text;

using Newtonsoft.Json;
using LitJson;

using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client;

using com.quaretra.superstar.client.model.type;

public static class WebViewEventControl
{
    /// <summary>
    /// This is a mutable holder, shared by reference between the startLoad handler and one
    /// ProgressBar coroutine: t1 is the reset flag, t2 the close flag, t3 the starting gauge and t4
    /// the step added per tick.
    /// </summary>
    public class Tuple<T1, T2, T3, T4>
    {
        public Tuple(T1 t1, T2 t2, T3 t3, T4 t4)
        {
            this.t1 = t1;
            this.t2 = t2;
            this.t3 = t3;
            this.t4 = t4;
        }
        public T1 t1 { get; set; }
        public T2 t2 { get; set; }
        public T3 t3 { get; set; }
        public T4 t4 { get; set; }
    }

    /// <summary>
    /// Stays null until the first startLoad arrives; after that it refers to the signal of the
    /// newest coroutine.
    /// </summary>
    private static Tuple<bool, bool, float, float> signal = null;
    /// <summary>
    /// The explicit -1 gives FAIL_RELOAD 0, EMPTY 1, LOADING 2 and LOADED 3.
    /// </summary>
    public enum STATE
    {
        FAIL = -1,
        FAIL_RELOAD,
        EMPTY,
        LOADING,
        LOADED
    }
    /// <summary>
    /// Written by the message handler and read by the coroutine on every tick, so a change takes
    /// effect within 0.02 seconds.
    /// </summary>
    static STATE stateLoad = STATE.EMPTY;

    /// <summary>
    /// Key text used in UrlFromClientProcess to encrypt the user data sent to the page; it is read
    /// again through SystemBridgeCS on each access.
    /// </summary>
    static string PDK {
        get { return SystemBridgeCS.CopyStringManaged(1031212, 64); }
    }

    /// <summary>
    /// Key text that Parse uses to decrypt messages coming from the page.
    /// </summary>
    static string PBK {
        get { return SystemBridgeCS.CopyStringManaged(865352, 64); }
    }

    static IEnumerator ProgressBar(Tuple<bool, bool, float, float> signal)
    {
		var wfs = new UnityEngine.WaitForSeconds(0.02f);
        bool isReset = signal.t1;
        bool isClose = signal.t2;
        float gauge = signal.t3;
        float move = signal.t4;

        while(true)
        {
            yield return wfs;
            if(isReset)
            {
                isReset = false;
                gauge = signal.t3;
                move = signal.t4;
            }
            // The close flag is read again on every tick; the coroutine also ends when the bar's
            // base object is inactive.
            isClose = signal.t2;
            if(!WebViewBar.Instance.Base.gameObject.activeSelf)
            {
                isClose = true;
            }
            if(isClose)
                yield break;

            // Once loading has finished, the step becomes 3% of the gap that remains (gauge 0.4
            // gives a step of 0.018). The gauge therefore reaches 1 in about 34 ticks, about 0.68
            // seconds, from any starting point, and then resets to 0 and ends.
            if(stateLoad == STATE.LOADED)
            {
                if(gauge >= 1f)
                {
                //Pre close State
                    gauge = 0f;
                    isClose = true;

                    WebViewBar.Instance.SetProgressBar(gauge);
                    yield break;
                }
                else if(move <= 0.001f)
                {
                    move = (1f - gauge) * 0.03f;
                }
                gauge += move;
            }
            else if(stateLoad == STATE.FAIL_RELOAD || stateLoad == STATE.FAIL)
            {
                //Pre close State
                gauge = 0f;
                isClose = true;

                WebViewBar.Instance.SetProgressBar(gauge);
                yield break;
            }
            else
            {
                // While loading, the gauge creeps up by 0.001 per tick and stops at 0.95, which it
                // reaches after about 19 seconds from 0.
                gauge += move;
                if(gauge > 0.95f){
                    gauge = 0.95f;
                }
            }

            WebViewBar.Instance.SetProgressBar(gauge);
        }
    }

    /// <summary>
    /// Unescapes the message, decrypts it from Base64 with PBK, and reads it as a JSON string array
    /// whose entries each become a Uri. Any exception is logged, and the URIs already added are
    /// still returned, which may be none.
    /// </summary>
    private static List<Uri> Parse(string msg)
    {
        var list = new List<Uri>();
        try
        {
            var aesMsg = Uri.UnescapeDataString(msg);
            var orgMsg = CipherSimple.decryptForBase64(aesMsg, Encoding.ASCII.GetBytes(PBK));
            var deserialized = JsonConvert.DeserializeObject<string[]>(orgMsg);
            foreach(var ele in deserialized)
            {
                list.Add(new Uri(ele.ToString()));
            }
        }
        catch(Exception e)
        {
            UnityEngine.Debug.LogWarningFormat("CallFromJS Fail : {0}", e.ToString());
        }
        return list;
    }

    public static void MessageFromWebViewProcess(string message)
    {
        switch (message) {
            case "startLoad":{
                stateLoad = STATE.LOADING;
                WebViewBar.Instance.SetCenterLabel(WebViewBar.Instance.strLoading, false);
                // Starts a new signal and coroutine when there has never been one, or when the bar
                // is inactive, in which case the old coroutine closes itself.
                if( signal == null || !WebViewBar.Instance.Base.gameObject.activeSelf)
                {
                    signal = new Tuple<bool, bool, float, float>(false, false, 0f, 0.001f);
                    CoroutineTaskManager.AddTask(ProgressBar(signal));
                }
                else if(!signal.t2)
                {
                    // The old coroutine is closed through its own signal object; a new object and
                    // coroutine take over the bar.
                    signal.t2 = true;
                    signal = new Tuple<bool, bool, float, float>(false, false, 0f, 0.001f);
                    CoroutineTaskManager.AddTask(ProgressBar(signal));
                }
                else
                {
                    // The current signal is already closed here, so its fields are reset in place
                    // instead of a new coroutine being started.
                    signal.t1 = true;
                    signal.t3 = 0f;
                    signal.t4 = 0.001f;
                }
            }
            break;

            case "finishLoad":{
                stateLoad = STATE.LOADED;
                // The centre label shows strLoaded, which UrlFromClientProcess may have set from
                // the URL's title parameter.
                WebViewBar.Instance.SetCenterLabel(WebViewBar.Instance.strLoaded, true);
            }
            break;

            case "canGoBackTrue":{
                WebViewBar.Instance.SetCanGoBack(true);
            }
            break;

            case "canGoBackFalse":{
                WebViewBar.Instance.SetCanGoBack(false);
            }
            break;

            case "reload":
            {
                // On the first reload request after a Show, the state becomes FAIL_RELOAD, which
                // clears the bar, and the page is loaded again. A second request hides the view
                // and offers the retry popup.
                if(WebViewControl.ReLoadProcess() ) {
                    stateLoad = STATE.FAIL_RELOAD;
                }else{
                    WebViewControl.Hide();
                    PopupRetry();
                }
            }
            break;

            case "failLoad":
            {
                WebViewControl.Hide();
                PopupRetry();
            }
            break;

            default:
            {
                // Any message that is not a known status string is treated as an encrypted list of
                // URIs.
                var decodedUris = Parse(message);
                foreach(var uri in decodedUris)
                {
                    Process(uri);
                }
            }
            break;
        }
    }

    public static void UrlFromClientProcess(String strUrl)
    {
        // Throws if strUrl is not an absolute URI; nothing in this method catches it.
        var uri = new Uri(strUrl);
        var uriParam = UriQuery.ExtractKeyValues(uri.Query);
        if(uriParam.ContainsKey("title"))
        {
            WebViewBar.Instance.strLoaded = uriParam["title"];
        }
        if(uriParam.ContainsKey("bgm")){
            if(uriParam["bgm"] == "pause"){
                WebViewControl.IsPauseBgm = true;
            }
            else if(uriParam["bgm"] == "resume"){
                WebViewControl.IsPauseBgm = false;
            }
        }
        // Only the exact value "data" triggers the token refresh; in that case the URL is loaded
        // only from the callback, after the refresh ends.
        if(uriParam.ContainsKey("req") && uriParam["req"] == "data"){
            LoginControl.RefreshAccessToken((result) => {
                switch (result)
                {
                    case LoginControl.REFRESH_ACCESS_TOKEN_RESULT.Ok:
                    {
                        // The payload is a two-element JSON array, user object ID and then access
                        // token, encrypted with PDK and escaped. String.Replace swaps every
                        // "req=data" in the URL for "req=" followed by that payload.
                        var param = new string[2];
                        param[0] = Client.userObjectID.ToString();
                        param[1] = Client.accessToken;
                        var jsonData = JsonConvert.SerializeObject(param, Formatting.Indented);
                        jsonData = CipherSimple.encrypt(jsonData, Encoding.ASCII.GetBytes(PDK));
                        jsonData = Uri.EscapeDataString(jsonData);
                        strUrl = strUrl.Replace("req=data", string.Format("req={0}", jsonData));
                        WebViewControl.LoadChangedURL(strUrl);
                    }
                    break;

                    // Any result other than Ok shows the retry popup, and the URL is not loaded.
                    default:
                    case LoginControl.REFRESH_ACCESS_TOKEN_RESULT.Except:
                    {
                        PopupRetry();
                    }
                    break;
                }
            });
        }
        else{
            WebViewControl.LoadChangedURL(strUrl);
        }
    }

    private static void PopupRetry() {
        var param = new Popup.Params();
        param.icon          = LocaleControl.GetString (142111001);
        param.title         = LocaleControl.GetString (142112001);
        param.message       = LocaleControl.GetString (142113001);
        param.btnOkText     = LocaleControl.GetString (142114001);
        param.btnCancelText = LocaleControl.GetString (142114002);

        // OK calls ShowRetry, which reloads loadUrl and builds the view again if needed. Cancel
        // plays the close sound and hides only the popup.
        Popup.Open ("Popup_Notice_2Btn", param, (pop, btn) => {
            if(btn.isOk){
                WebViewControl.ShowRetry();
            }
            else{
                SoundFx.Play(AssetControl.SOUND_CLOSE);
                pop.Hide ();
            }
        });
    }
    private static void Process(Uri uri)
    {
        // The exception is caught here, so in MessageFromWebViewProcess one failing URI does not
        // stop the others in the list from running.
        try{
            var scheme = uri.Scheme.ToLower();
            switch (scheme)
            {
                case "wv":
                {
                    ProcessWebView(uri);
                }
                break;

                case "ss":
                case "http":
                case "https":
                {
                    UriExecuteControl.OpenUri(uri, null);
                }
                break;

                default:
                {
                    UnityEngine.Debug.LogWarningFormat("En defined scheme : {0}\nuri : {1}", scheme, uri.AbsoluteUri);
                }
                break;
            }
        }catch(Exception e){
            UnityEngine.Debug.LogWarningFormat("WebViewControl Event Exception :\n{0}", e.ToString());
        }
    }

    /// <summary>
    /// The host is the command and query parameters are its arguments; hosts not listed here are
    /// ignored. The scheme is checked again because this method is public.
    /// </summary>
    public static void ProcessWebView(Uri uri)
    {
        var scheme = uri.Scheme.ToLower();
        if("wv" == scheme){
            var host = uri.Host.ToLower();
            var uriParam = UriQuery.ExtractKeyValues(uri.Query);
            switch (host)
            {
                case "close":
                {
                    WebViewControl.Hide();
                }
                break;
                case "play":
                {
                    string key = "sfx";
                    // The sfx value is used as the sound name as it stands; without that parameter
                    // nothing plays.
                    if(uriParam.ContainsKey(key))
                    {
                        SoundFx.Play(string.Format("{0}", uriParam[key]));
                    }
                }
                break;

                case "pausebgm":
                {
                    WebViewControl.IsPauseBgm = true;
                }
                break;

                case "resumebgm":
                {
                    WebViewControl.IsPauseBgm = false;
                }
                break;
            }
        }
    }
}
