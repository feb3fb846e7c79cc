using System;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Account password change ("Popup_Info_ChangePassword"); changeCallback runs after a change.
    /// </summary>
    public class ChangePasswordPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public string btnChangeText;
            public Action changeCallback;
        }
    }
}
