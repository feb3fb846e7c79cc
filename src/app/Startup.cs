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

        /// <summary>
        /// Runs after every object of scene Game has woken, so GamePanels.Instance is set before
        /// ViewControl.Open reads it.
        /// </summary>
        void Start()
        {
            Define.InitMarketStatus();
            // The build file must be read before anything asks for the server type.
            VersionControl.Open();
            ViewControl.Open(MainUICamera);
            SceneControl.Open();
            SceneControl.OpenScene(SceneControl.SCENE_TYPE.Entry);
        }

        void Update()
        {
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
