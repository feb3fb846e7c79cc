/*
 * Lets the user change the account e-mail. OnChange sends the typed e-mail and the current
 * password to LoginControl.ChangeEmail while a loading indicator is active, and the callback maps
 * each result to a popup. On Ok, the caller's changeCallback runs, this popup closes as OK and a
 * success popup follows. A duplicated e-mail, an invalid e-mail and a wrong password each open
 * their own popup and leave this one open. Any other result is reported as a network failure with
 * the last error code.
 */
using System;
using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client;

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
            /// <summary>
            /// Called without a null check when the change succeeds, so it must be set when the
            /// popup is opened.
            /// </summary>
            public Action changeCallback;
        }

        public UIInput EmailInput;
        public UIInput PasswordInput;
        public CommonButton BtnChange;

        protected override void OnBuild()
        {
            BtnChange.Text = ((Params)ParamBuffer).btnChangeText;
        }

        // The new e-mail typed in, confirmed by the account's password.
        private void OnChange(GameObject go)
        {
            SoundFx.Play(DefaultSoundDecide);
            // The e-mail is read before the request, so the duplicate popup names the address that
            // was sent.
            string email = EmailInput.text;
            LoadingIndicator.Active();
            LoginControl.ChangeEmail(email, PasswordInput.text, result =>
            {
                // Completed before the switch, so the indicator is cleared for every result,
                // including failures.
                LoadingIndicator.Complete();
                switch (result)
                {
                    case LoginControl.CHANGE_EMAIL_RESULT.Ok:
                        ((Params)ParamBuffer).changeCallback();
                        RetBuffer.isOk = true;
                        Close();
                        ViewControl.OpenChangeEmailSucceedPopup(null);
                        break;
                    case LoginControl.CHANGE_EMAIL_RESULT.EmailDuplicated:
                        ViewControl.OpenChangeEmailDuplicatedPopup(email, null);
                        break;
                    case LoginControl.CHANGE_EMAIL_RESULT.EmailInvalid:
                        ViewControl.OpenChangeEmailInvalidEmailPopup(null);
                        break;
                    case LoginControl.CHANGE_EMAIL_RESULT.PasswordInvalid:
                        ViewControl.OpenChangeEmailInvalidPasswordPopup(null);
                        break;
                    default:
                        ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, null);
                        break;
                }
            });
        }
    }
}
