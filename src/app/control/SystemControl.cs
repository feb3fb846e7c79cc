using UnityEngine;
using com.quaretra.superstar.app.popup;

namespace com.quaretra.superstar.app.control
{
    public static class SystemControl
    {
        /// <summary>
        /// Ends the application.
        /// </summary>
        public static void Quit()
        {
            Application.Quit();
        }

        /// <summary>
        /// Restarts the client at the title screen: the session's ticker socket and the popups go,
        /// and the Title scene opens again, where the login connects the ticker anew.
        /// </summary>
        public static void Reset()
        {
            NotificationControl.Disconnect();
            Popup.Purge();
            SceneControl.IsEnableBackButton = true;
            SceneControl.OpenScene(SceneControl.SCENE_TYPE.Title);
        }
    }
}
