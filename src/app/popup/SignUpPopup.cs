/*
 * Sends the typed e-mail and password to LoginControl.SignUp and turns its result into popups. On
 * Ok it calls loginCallback, closes with isOk set, then opens the success popup. A duplicated or
 * invalid e-mail opens the matching error popup and leaves this one open for another try. Any
 * other result opens the server-error popup.
 */
using System;
using UnityEngine;
using com.quaretra.superstar.app.control;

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

        public UIInput EmailInput;
        public UIInput PasswordInput;

        // The guest becomes a member with the e-mail and password typed in.
        private void OnSignUp(GameObject go)
        {
            SoundFx.Play(DefaultSoundDecide);
            // The e-mail is kept before the call so the duplicate popup shows the address that was
            // sent, even if the input is edited while waiting.
            string email = EmailInput.text;
            LoadingIndicator.Active();
            LoginControl.SignUp(email, PasswordInput.text, result =>
            {
                LoadingIndicator.Complete();
                switch (result)
                {
                    case LoginControl.SIGN_UP_RESULT.Ok:
                        Params p = (Params)ParamBuffer;
                        if (p.loginCallback != null)
                        {
                            // loginCallback runs before Close, while this popup is still in the
                            // open list.
                            p.loginCallback();
                        }
                        RetBuffer.isOk = true;
                        Close();
                        ViewControl.OpenSignUpSuccessPopup(null);
                        break;
                    case LoginControl.SIGN_UP_RESULT.EmailDuplicated:
                        ViewControl.OpenSignUpEmailDuplicatedPopup(email, null);
                        break;
                    case LoginControl.SIGN_UP_RESULT.EmailInvalid:
                        ViewControl.OpenSignUpEmailInvalidPopup(null);
                        break;
                    default:
                        ViewControl.OpenSignUpServerErrorPopup(null);
                        break;
                }
            });
        }
    }
}
