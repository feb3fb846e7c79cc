/*
 * Lets the player pick a star as the profile image. OnBuild labels each star button with the name
 * of the artist whose code is the button's name, and shows cancel only when Params.cancelable is
 * set. A pick sends that artist to UserControl.ChangeProfileImage. On success it advances a
 * tutorial waiting on the pick, calls selectCallback, then closes, which calls the open callback.
 * On failure the network error popup opens and the picker stays open.
 */
using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// The star picker ("Popup_Select_Star"): one button a star, named by its artist code. The
    /// star picked becomes the profile artist.
    /// </summary>
    public class SelectStarPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public bool cancelable;
            public Popup.OnResultCallback selectCallback;
        }

        public CommonButton[] Stars;

        protected override void OnBuild()
        {
            BtnCancelVisible = ((Params)ParamBuffer).cancelable;
            foreach (CommonButton star in Stars)
            {
                star.Text = ArtistControl.Find(short.Parse(star.name)).Name;
            }
        }

        private void OnStar(GameObject go)
        {
            SoundFx.Play(DefaultSoundDecide);
            LoadingIndicator.Active();
            UserControl.ChangeProfileImage(ArtistControl.Find(short.Parse(go.name)), ok =>
            {
                LoadingIndicator.Complete();
                if (!ok)
                {
                    ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, null);
                    return;
                }
                // The star chosen is the tutorial's step after the sync play.
                if (TutorialControl.Step == TutorialStep.NoSelectedStar)
                {
                    TutorialControl.NextState(TutorialControl.StoreByResult);
                }
                RetBuffer.isOk = true;
                Params p = (Params)ParamBuffer;
                if (p.selectCallback != null)
                {
                    // selectCallback runs before Close, so it sees this popup still open and
                    // RetBuffer.isOk already true.
                    p.selectCallback(this, RetBuffer);
                }
                Close();
            });
        }
    }
}
