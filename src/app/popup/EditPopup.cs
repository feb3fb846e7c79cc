using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client;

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

        public UIInput NicknameInput;
        public CommonButton BtnName;
        public CommonButton BtnProfile;

        protected override void OnBuild()
        {
            Params p = (Params)ParamBuffer;
            BtnName.Text = p.btnNameText;
            BtnProfile.Text = p.btnProfileText;
            NicknameInput.text = UserControl.Nickname;
        }

        // Renames the player to the nickname typed in; the popup closes once it is done.
        private void OnName(GameObject go)
        {
            SoundFx.Play(DefaultSoundDecide);
            string nickname = NicknameInput.text;
            LoadingIndicator.Active();
            UserControl.ChangeNickname(nickname, result =>
            {
                LoadingIndicator.Complete();
                switch (result)
                {
                    case UserControl.CHANGE_NICKNAME_RESULT.Ok:
                        RetBuffer.isOk = true;
                        Close();
                        break;
                    case UserControl.CHANGE_NICKNAME_RESULT.Duplicated:
                        ViewControl.OpenChangeNicknameDuplicatedPopup(nickname, null);
                        break;
                    case UserControl.CHANGE_NICKNAME_RESULT.Bad:
                        ViewControl.OpenChangeNicknameBadPopup(null);
                        break;
                    default:
                        ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, null);
                        break;
                }
            });
        }

        // The star whose face the profile shows.
        private void OnProfile(GameObject go)
        {
            SoundFx.Play(DefaultSoundSelect);
            Hide();
            OpenSelectStarPopup(true, null, (pop, btn) =>
            {
                Show();
            });
        }

        /// <summary>
        /// Opens the picker of the star (profile artist): the star picked becomes the profile
        /// artist on the server, then selectCallback (if any) and, once the picker is closed,
        /// callback are called. A picker that is not cancelable closes only by a pick.
        /// </summary>
        public static void OpenSelectStarPopup(bool cancelable, Popup.OnResultCallback selectCallback, Popup.OnResultCallback callback)
        {
            SelectStarPopup.Params p = new SelectStarPopup.Params();
            p.cancelable = cancelable;
            p.backBtnLock = !cancelable;
            p.selectCallback = selectCallback;
            Popup.Open("Popup_Select_Star", p, callback);
        }
    }
}
