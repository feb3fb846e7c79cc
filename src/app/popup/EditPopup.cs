using System;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Nickname and profile-image editing ("Popup_Info_Edit"); also opens the star picker.
    /// </summary>
    public class EditPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public string btnNameText;
            public string btnProfileText;
        }

        /// <summary>
        /// Opens the picker of the star (profile artist).
        /// </summary>
        public static void OpenSelectStarPopup(bool cancelable, Popup.OnResultCallback selectCallback, Popup.OnResultCallback callback)
        {
            throw new NotImplementedException();
        }
    }
}
