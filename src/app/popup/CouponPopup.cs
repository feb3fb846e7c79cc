/*
 * Redeems a coupon code. OnUse sends the typed code to PromotionControl.UseCoupon while a loading
 * indicator is active. On Ok, the popup closes as OK, and the rewards in the returned list are
 * queued in ProvideControl with localized texts, then shown by opening it. Invalid and
 * already-used codes write a localized message into ResultLabel and keep the popup open for
 * another code. Any other result opens the network failure popup.
 */
using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.client;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// The coupon entry ("Popup_Coupon"): a coupon code is typed in and used; what it gives is
    /// shown by ProvideControl once the popup is closed.
    /// </summary>
    public class CouponPopup : Popup
    {
        public UIInput CodeInput;
        public UILabel ResultLabel;

        private void OnUse(GameObject go)
        {
            SoundFx.Play(DefaultSoundDecide);
            LoadingIndicator.Active();
            PromotionControl.UseCoupon(CodeInput.text, (result, list) =>
            {
                LoadingIndicator.Complete();
                switch (result)
                {
                    case PromotionControl.USE_COUPON_RESULT.Ok:
                        RetBuffer.isOk = true;
                        Close();
                        // Cleared before adding, so only this coupon's rewards and texts are
                        // queued when ProvideControl opens.
                        ProvideControl.Clear();
                        ProvideControl.AddRewards(list, string.Empty);
                        ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, LocaleControl.GetString(125001001), LocaleControl.GetString(125002001), LocaleControl.GetString(125004001), null));
                        ProvideControl.Open(null, string.Empty);
                        break;
                    case PromotionControl.USE_COUPON_RESULT.Invalid:
                        ResultLabel.text = LocaleControl.GetString(125003002);
                        break;
                    case PromotionControl.USE_COUPON_RESULT.AlreadyUsed:
                        ResultLabel.text = LocaleControl.GetString(125003003);
                        break;
                    default:
                        ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, null);
                        break;
                }
            });
        }
    }
}
