using UnityEngine;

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
    }
}
