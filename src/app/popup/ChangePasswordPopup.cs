/*
 * Changes the account password. OnChange sends the current and new passwords to
 * LoginControl.ChangePassword while a loading indicator is active. On Ok, the caller's
 * changeCallback runs, the popup closes as OK and a success popup opens. Any other result opens
 * one failure popup and leaves this popup open for another try.
 */
using System;
using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.view;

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
            /// <summary>
            /// Invoked without a null check on success, so it must be supplied.
            /// </summary>
            public Action changeCallback;
        }

        public UIInput PasswordInput;
        public UIInput NewPasswordInput;
        public CommonButton BtnChange;

        protected override void OnBuild()
        {
            BtnChange.Text = ((Params)ParamBuffer).btnChangeText;
        }

        // The current password typed in, then the new one.
        private void OnChange(GameObject go)
        {
            SoundFx.Play(DefaultSoundDecide);
            LoadingIndicator.Active();
            LoginControl.ChangePassword(PasswordInput.text, NewPasswordInput.text, result =>
            {
                LoadingIndicator.Complete();
                // Unlike the e-mail change, no network failure is told apart here; every non-Ok
                // result gets the same popup.
                if (result == LoginControl.CHANGE_PASSWORD_RESULT.Ok)
                {
                    ((Params)ParamBuffer).changeCallback();
                    RetBuffer.isOk = true;
                    Close();
                    ViewControl.OpenChangePasswordSucceedPopup(null);
                }
                else
                {
                    ViewControl.OpenChangePasswordFailedPopup(null);
                }
            });
        }
    }
}
