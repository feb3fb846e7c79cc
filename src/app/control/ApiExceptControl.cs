using System.Collections.Generic;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// Common handling of failed API calls.
    /// </summary>
    public static class ApiExceptControl
    {
        /// <summary>
        /// Error codes already reported, which are not reported again.
        /// </summary>
        public static List<int> SendErrorDuplicated { get; private set; } = new List<int>();

        /// <summary>
        /// A new session reports every error again.
        /// </summary>
        public static void Open()
        {
            SendErrorDuplicated.Clear();
        }

        public static void Close()
        {
            SendErrorDuplicated.Clear();
        }

        /// <summary>
        /// Shows the popup that fits the code of a failed call: the wrong game time, a session
        /// replaced by a login elsewhere (the title logs in again), an outdated client, else the
        /// network failure with the code (0 when the call got no answer from the server).
        /// </summary>
        public static void Except(int code = 0)
        {
            if (SendErrorDuplicated.Contains(code))
            {
                return;
            }
            switch (code)
            {
                case -7005:
                    ViewControl.OpenGameWrongTimePopup(null);
                    break;
                case -2001:
                    ViewControl.OpenDuplicateLoginPopup((pop, btn) => SystemControl.Reset());
                    break;
                case -2003:
                    ViewControl.OpenClientUpdatedPopup();
                    break;
                default:
                    ViewControl.OpenNetworkFailedPopup(code, null);
                    break;
            }
        }
    }
}
