using UnityEngine;
using com.quaretra.superstar.app.control;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Login with e-mail and password ("Popup_Info_Login"). A login restarts the game at the
    /// title, which logs in with the new account; a failed one leaves the popup open.
    /// </summary>
    public class LoginPopup : Popup
    {
        public UIInput EmailInput;
        public UIInput PasswordInput;

        private void OnLogin(GameObject go)
        {
            SoundFx.Play(DefaultSoundDecide);
            LoadingIndicator.Active();
            LoginControl.Login(EmailInput.text, PasswordInput.text, result =>
            {
                LoadingIndicator.Complete();
                switch (result)
                {
                    case LoginControl.LOGIN_RESULT.Ok:
                        Close();
                        ViewControl.OpenLoginSuccessPopup();
                        break;
                    case LoginControl.LOGIN_RESULT.UserNotFound:
                    case LoginControl.LOGIN_RESULT.AuthFailed:
                        ViewControl.OpenLoginFailedPopup(null);
                        break;
                    default:
                        ViewControl.OpenLoginServerErrorPopup(null);
                        break;
                }
            });
        }
    }
}
