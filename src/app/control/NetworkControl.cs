/*
 * Runs the startup connection sequence. Open resets the network client, opens the dependent
 * controls, and starts a coroutine that first resolves the API endpoint and then checks the
 * server's status. The endpoint comes either from a developer-selected server or from a JSON
 * descriptor downloaded for the current version. The status check goes through TimeControl. State,
 * ServerState and IsDone expose progress to callers, and Close tears everything down so that Open
 * can run again. Update and CheckTimeSync are per-frame helpers for handle disposal and clock
 * drift.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using com.quaretra.superstar.app.control.external;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client;
using Newtonsoft.Json;

namespace com.quaretra.superstar.app.control
{
    public static class NetworkControl
    {
        private const string CLASSNAME = "NetworkControl";

        /// <summary>
        /// CheckTimeSync sets this when it finds drift it cannot fix in the current scene. A
        /// successful refresh or Close clears it.
        /// </summary>
        public static bool NeedUpdateTimeControl = false;
        public static bool IsOpened { get; private set; }

        public static STATE State { get; private set; }

        /// <summary>
        /// Holds the running onOpen coroutine so Close can remove it. onOpen clears it when it
        /// finishes.
        /// </summary>
        static Coroutine Co_ = null;

        public static void Open()
        {
            // Closing first makes Open repeatable, because a second Open tears down the previous
            // session and its coroutine before starting again.
            Close();

            IsOpened = true;

            //    initialize

            Client.instance.stopAll();
            if (Client.instance.isPaused)
                Client.instance.pause(false);

            // This turns on the disposal that Update drives each frame through updateDispose.
            Client.NetworkHandler.updateDisposeEnabled = true;

            LoginControl.Open();
            AnySdkControl.Open();
            ApiExceptControl.Open();

            //  open coroutine
            Co_ = CoroutineTaskManager.AddTask(onOpen(new CancellableSignal()));
        }

        public static void Close()
        {
            // Close does nothing when the control is not open, so calling it twice is harmless. It
            // resets State, IsDone, ServerState and NeedUpdateTimeControl, so the next Open starts
            // from scratch.
            if (IsOpened)
            {
                IsOpened = false;
                State = STATE.None;
                IsDone = false;

                if (Co_ != null)
                {
                    CoroutineTaskManager.RemoveTask(Co_);
                    Co_ = null;
                }

                AnySdkControl.Close();
                TimeControl.Close();
                UserControl.Close();
                ApiExceptControl.Close();

                ServerState = SERVER_STATE.Unknwon;
                NeedUpdateTimeControl = false;

                Client.instance.stopAll();
            }
        }

        /// <summary>
        /// Each phase polls once per frame (yield return 0) and checks the signal every frame. The
        /// second phase begins only after ServerUrlChecked is true, because CheckServerStatus reads
        /// Client.endpoint.
        /// </summary>
        private static IEnumerator onOpen(CancellableSignal signal)
        {
            //  check server url
            State = STATE.CheckServerUrl;
            CheckServerUrl();
            // The loop ends once Client.endpoint is non-empty, and the failure markers "error" and
            // "except" also count as non-empty. In the selectable-server case it keeps waiting
            // until the server GUI callback fills the endpoint.
            while (true)
            {
                yield return 0;
                if (CancellableSignal.IsCanceled(signal))
                {
                    yield break;
                }
                if (ServerUrlChecked)
                    break;
            }

            if (CancellableSignal.IsCanceled(signal))
            {
                yield break;
            }

            //  check server status
            State = STATE.CheckServerStatus;
            // Runs even after a failed URL lookup: endpoint is then "error" or "except", which
            // counts as checked, and CheckServerStatus turns either into SERVER_STATE.Failed.
            CheckServerStatus();
            while (true)
            {
                yield return 0;
                if (CancellableSignal.IsCanceled(signal))
                {
                    yield break;
                }
                // A canceled or unrecognised TimeControl result writes Unknwon back, so in those
                // cases this loop keeps waiting.
                if (ServerState != SERVER_STATE.Unknwon)
                    break;
            }

            if (CancellableSignal.IsCanceled(signal))
            {
                yield break;
            }

            // done 
            IsDone = true;
            // Co_ is cleared so that a later Close does not try to remove a finished task. IsDone
            // becomes true whether or not the checks succeeded, so callers test IsValid or
            // ServerState for the outcome.
            Co_ = null;
        }

        public static bool IsDone { get; private set; }

        /// <summary>
        /// This is true only when the TimeControl request in CheckServerStatus succeeded.
        /// </summary>
        public static bool IsValid { get { return State == STATE.Complete; } }



        /// <summary>
        /// This is also true when the endpoint holds the "error" or "except" marker rather than a
        /// real URL.
        /// </summary>
        public static bool ServerUrlChecked { get { return !string.IsNullOrEmpty(Client.endpoint); } }
        public static string ServerUrlCheckError { get; private set; }
        public static System.Exception ServerUrlCheckExcept { get; private set; }

        public static bool ServerUrlRedirectMode { get; private set; }

        public static string NotificationServerAddr { get; private set; }

        class ServerInfo
        {
            public string api;
            public string notice;
            public int? sn;
        }

        /// <summary>
        /// Copies the chosen serverValue into both the redirected and the displayed server type,
        /// then lets any custom URLs override the endpoint and the notification address. If no
        /// custom API URL is set, the endpoint stays null and the callers go on to
        /// CheckServerUrl_Step2.
        /// </summary>
        static void SetupSelectableServerRedirection()
        {
            VersionControl.IsRedirectedServerDatas = true;
            VersionControl.RedirectedServerType = (VersionControl.SERVER_TYPE)ServerSetManager.serverValue;

            VersionControl.IsDisplayServerDatas = true;
            VersionControl.DisplayServerType = (VersionControl.SERVER_TYPE)ServerSetManager.serverValue;

            if (!string.IsNullOrEmpty(ServerSetManager.serverCustomApiURL))
            {
                Client.endpoint = ServerSetManager.serverCustomApiURL;
            }

            if (!string.IsNullOrEmpty(ServerSetManager.serverCustomNoticeURL))
            {
                NotificationServerAddr = ServerSetManager.serverCustomNoticeURL;
            }
        }

        static void CheckServerUrl()
        {
            // The endpoint is cleared first, so ServerUrlChecked stays false until this pass
            // resolves a URL or a failure marker.
            Client.endpoint = null;
            ServerUrlCheckError = null;
            ServerUrlCheckExcept = null;
            ServerUrlRedirectMode = false;

            if (VersionControl.IsSelectableServer)
            {
                // A serverValue of -1 means no server has been chosen yet. The Dev..Stage entries
                // are registered and the GUI is opened, and the rest of the lookup runs in the
                // GUI's callback.
                if (ServerSetManager.serverValue == -1)
                {
                    // Stepping with ++ from Dev to Stage covers every enum value in between, which
                    // assumes those values are contiguous integers.
                    for (VersionControl.SERVER_TYPE i = VersionControl.SERVER_TYPE.Dev; i <= VersionControl.SERVER_TYPE.Stage; i++)
                        ServerSetManager.AddServerSet(VersionControl.ServerCodeMap[i], (int)i);

                    ServerSetManager.OpenGUI(
                        () =>
                        {
                            SetupSelectableServerRedirection();
                            if (string.IsNullOrEmpty(Client.endpoint))
                            {
                                CheckServerUrl_Step2();
                            }
                        }
                        );
                }
                else
                {
                    SetupSelectableServerRedirection();
                    if (string.IsNullOrEmpty(Client.endpoint))
                    {
                        CheckServerUrl_Step2();
                    }
                }
            }
            else
            {
                CheckServerUrl_Step2();
            }
        }

        /// <summary>
        /// Builds the descriptor URL: base path, then the server code folder (for non-Real servers
        /// only), then VersionString, then ".json?t=" and the current Unix time in ms. A non-Real
        /// build gives ".../&lt;code&gt;/&lt;version&gt;.json?t=&lt;ms&gt;". The t value changes on
        /// every call, so caches cannot return an older copy.
        /// </summary>
        static void CheckServerUrl_Step2()
        {
            var sb = new StringBuilder(128);
            sb.Append("http://res.game.example/resources/");
            if (VersionControl.ServerType != VersionControl.SERVER_TYPE.Real)
                sb.Append(VersionControl.ServerCode).Append("/");

            SetVControlServerAddress(sb.Append(VersionControl.VersionString)
                                       .Append(".json?t=").Append(System.TimeExtension.DateTimeToUnixTimeMs(System.DateTime.UtcNow)).ToString());
        }

        static void SetVControlServerAddress(string serverTextUrl)
        {
            WWWFile.LoadFrom_Location(
                WWWFile.TYPE.Text,
                WWWFile.Location.CreateNet(serverTextUrl),
                0,
                WWWFile.ORDER.FALLLOW,
                (WWWFile.Result ret) =>
                {
                    if (ret.Value.IsSucceed)
                    {
                        try
                        {
                            var serverInfo = JsonConvert.DeserializeObject<ServerInfo>(ret.Value.Ascii);
                            Client.endpoint = new StringBuilder("http://", 128).Append(serverInfo.api).ToString();
                            NotificationServerAddr = new StringBuilder("ws://", 128).Append(serverInfo.notice).ToString();
                            if (serverInfo.sn.HasValue)
                            {
                                VersionControl.SERVER_TYPE serverType;
                                try
                                {
                                    // sn counts from 1 and the enum from 0, so sn 2 becomes
                                    // SERVER_TYPE value 1.
                                    serverType = (VersionControl.SERVER_TYPE)(serverInfo.sn.Value - 1);
                                }
                                catch (System.Exception e22)
                                {
                                    UnityEngine.Debug.LogError("VCONTROL_CHANGE_SERVER_TYPE_ERROR:NEW_SERVER_NUMBER_CAST_FAILED:\n" + e22);
                                    return;
                                }

                                // The redirect is recorded only when sn is present; otherwise the
                                // server type set up earlier stays in force.
                                VersionControl.IsRedirectedServerDatas = true;
                                VersionControl.RedirectedServerType = serverType;

                                com.quaretra.superstar.client.command.Store.orderBase = long.Parse(System.SystemExtension.ToZeroFilledString(0L, 16, (long)VersionControl.ServerNumber, true));
                            }
                        }
                        catch (System.Exception e)
                        {
                            // Any exception in parsing or applying the descriptor ends up here.
                            // The "except" marker ends the URL wait in onOpen and makes
                            // CheckServerStatus report Failed.
                            Client.endpoint = "except";
                            ServerUrlCheckError = "except";
                            ServerUrlCheckExcept = e;
                            State = STATE.CheckServerUrlExcept;
                        }
                    }
                    else
                    {
                        // "error", like "except", is a value CheckServerStatus tests to report
                        // Failed without contacting the server.
                        Client.endpoint = "error";
                        ServerUrlCheckError = ret.Value.Error;
                        ServerUrlCheckExcept = ret.Value.Except;
                        State = STATE.CheckServerUrlFailed;
                    }
                }
            );
        }

        /// <summary>
        /// The values follow the sequence's progress. Failure states sit next to the step that
        /// produced them, and Complete is reached only through a successful status check.
        /// </summary>
        public enum STATE
        {
            None = 0,
            CheckServerUrl,
            CheckServerUrlFailed,
            CheckServerUrlExcept,
            CheckServerStatus,
            CheckServerStatusFailed,
            Complete,
        }

        /// <summary>
        /// Unknwon (0) is the default and means "still waiting"; onOpen's second loop runs until
        /// ServerState holds any other value.
        /// </summary>
        public enum SERVER_STATE
        {
            Unknwon = 0,
            Online,
            Maintenance,
            TimeOut,
            Updated,
            Error,
            Failed,
        }

        public static SERVER_STATE ServerState { get; private set; }

        public static int ServerStateErrCode { get; private set; }

        public static string ServerStateErrHttpStatus { get; private set; }

        /// <summary>
        /// A URL failure marker gives Failed at once without a network call. Otherwise
        /// TimeControl.Open performs the request, and its callback maps the result in this order:
        /// success gives Online, HTTP failure gives Failed with the HTTP status, timeout gives
        /// TimeOut, code -2003 gives Updated, and any other failure gives Error.
        /// </summary>
        static void CheckServerStatus()
        {
            if (Client.endpoint == "error" || Client.endpoint == "except")
            {
                ServerState = SERVER_STATE.Failed;
                ServerStateErrHttpStatus = "vc not found";
            }
            else
            {
                ServerState = SERVER_STATE.Unknwon;
                TimeControl.Open(
                    (Client.NetworkHandler handle) =>
                    {
                        // State is assigned before ServerState, so when onOpen sees ServerState
                        // change, State is already final.
                        State = (handle.isSucceed) ? STATE.Complete : STATE.CheckServerStatusFailed;

                        if (handle.isSucceed)
                        {
                            ServerState = SERVER_STATE.Online;
                        }
                        else if (handle.isCanceled)
                        {
                            ServerState = SERVER_STATE.Unknwon;
                        }
                        else if (handle.isFailed)
                        {
                            // The code is recorded for every failed status, not just in the Error
                            // branch.
                            ServerStateErrCode = handle.code;
                            UnityEngine.Debug.LogWarning(string.Format("ERROR:{0}", handle));
                            if (handle.status == Client.NetworkHandler.STATUS.FailedHttp)
                            {
                                ServerState = SERVER_STATE.Failed;
                                ServerStateErrHttpStatus = handle.httpErrorStatus;
                            }
                            else if (handle.status == Client.NetworkHandler.STATUS.FailedTimeout)
                            {
                                ServerState = SERVER_STATE.TimeOut;
                            }
                            else if (handle.code == -2003)
                            {
                                ServerState = SERVER_STATE.Updated;
                            }
                            else
                            {
                                ServerState = SERVER_STATE.Error;
                                ServerStateErrCode = handle.code;
                            }
                        }
                        else
                        {
                            ServerState = SERVER_STATE.Unknwon;
                        }
                        return;
                    }
                );
            }
        }

        /// <summary>
        /// Forwards to updateDispose, which Open enabled by setting updateDisposeEnabled.
        /// </summary>
        public static void Update()
        {
            Client.NetworkHandler.updateDispose();
        }

        /// <summary>
        /// This is the allowed difference, in seconds, between TimeControl's server-based clock and
        /// the system clock before a resync is triggered.
        /// </summary>
        public static float TimeSyncCheckRange = 20.0f;
        /// <summary>
        /// Compares the absolute drift with TimeSyncCheckRange. When the drift is too large or a
        /// resync is flagged, a logged-in player outside the Ingame, IngameLoading and Entry scenes
        /// gets a suspend, a loading indicator and a refresh. In any other case the resync is only
        /// flagged for later. For example, a 25 s drift during Ingame sets the flag and returns
        /// true, and a later call from another scene performs the refresh.
        /// </summary>
        public static bool CheckTimeSync()
        {
            if (IsOpened)
            {
                var drift = Mathf.Abs((float)(TimeControl.RealTime - TimeControl.RealTimeBySystem).TotalSeconds);
                if (TimeSyncCheckRange < drift || NeedUpdateTimeControl)
                {
                    if (LoginControl.IsLogined && SceneControl.SceneId != SceneControl.SCENE_TYPE.Ingame && SceneControl.SceneId != SceneControl.SCENE_TYPE.IngameLoading && SceneControl.SceneId != SceneControl.SCENE_TYPE.Entry)
                    {
                        SceneControl.AppSuspend();
                        LoadingIndicator.ActiveTwo();
                        TimeControl.Refresh(
                            (handler) =>
                            {
                                // Only a successful refresh resumes the scene, completes the
                                // indicator and clears the flag.
                                if (handler.isSucceed)
                                {
                                    SceneControl.AppResume();

                                    LoadingIndicator.CompleteTwo();
                                    NeedUpdateTimeControl = false;
                                }
                                return;
                            },
                            false
                        );
                        // Returning true here tells the caller a refresh is now in progress.
                        return true;
                    }
                    else
                    {
                        NeedUpdateTimeControl = true;
                    }
                }
            }

            // Returns true while a resync is deferred, and false when the control is not open.
            return IsOpened && NeedUpdateTimeControl;
        }
    }
}
