using UnityEngine;
using com.quaretra.superstar.app.control;

namespace com.quaretra.superstar.app
{
    /// <summary>
    /// The boot object of scene Game: it keeps itself and the UI camera across scenes and starts
    /// the controls.
    /// </summary>
    public class Startup : MonoBehaviour
    {
        public static Startup Instance { get; private set; }

        public UICamera MainUICamera;

        void Awake()
        {
            Instance = this;
            // The UI camera and the shared panels are children of this object, so they stay too.
            DontDestroyOnLoad(gameObject);
        }

        private bool opened;

        /// <summary>
        /// Runs at the first Update, after every object of scene Game has woken and started (the
        /// notification bar hides itself in its Start, before a scene may show it), so
        /// GamePanels.Instance is set before ViewControl.Open reads it.
        /// </summary>
        void Open()
        {
            Define.InitMarketStatus();
            // The build file must be read before anything asks for the server type.
            VersionControl.Open();
            ViewControl.Open(MainUICamera);
            // The loading tips are the locale texts 170103001 to 170103005.
            ViewControl.LoadingTipCount = 5;
            SceneControl.Open();
            // The ticker: its socket connects after login. Speed and gap are in UI units a frame
            // and between labels.
            NotificationControl.Open();
            NotificationControl.ReConnectTime = 10f;
            NotificationControl.ScrollSpeed = 2f;
            NotificationControl.PositionInterval = 100;
            SceneControl.OpenScene(SceneControl.SCENE_TYPE.Entry);
        }

        void Update()
        {
            if (!opened)
            {
                opened = true;
                Open();
            }
            SceneControl.Update();
            NetworkControl.Update();
            NetworkControl.CheckTimeSync();

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SceneControl.Back();
            }
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                SceneControl.AppSuspend();
            }
            else
            {
                SceneControl.AppResume();
            }
        }
    }
}
