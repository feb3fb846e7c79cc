using System;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Account sign-up ("Popup_Sign_Up"); loginCallback runs when the sign-up logs the player in.
    /// </summary>
    public class SignUpPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public Action loginCallback;
        }
    }
}
