using System;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Account e-mail change ("Popup_Info_ChangeEmail"); changeCallback runs after a change.
    /// </summary>
    public class ChangeEmailPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public string btnChangeText;
            public Action changeCallback;
        }
    }
}
