/*
 * Asks the user to confirm a purchase and shows the product texture. With special set, the base OK
 * and Cancel buttons are hidden and three buttons take their place, each labelled from Params.
 * Each of these handlers passes its choice to Choose, which writes isOk and isMessagePurchase into
 * the result and closes the popup. Without special, these three buttons are not activated here,
 * and isMessagePurchase is not set by this class.
 */
using com.quaretra.superstar.app.view;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Purchase confirmation with the product image ("Popup_Confirm_Purchase"). In special mode
    /// OK and Cancel give way to message billing, other billing and close; the choice comes back
    /// in Result.isMessagePurchase.
    /// </summary>
    public class ConfirmPurchasePopup : Popup
    {
        public new class Params : Popup.Params
        {
            public TexturePath itemPath;
            public string messageText;
            public string otherText;
            public string closeText;
            public bool special;
        }

        public new class Result : Popup.Result
        {
            public bool isMessagePurchase;
        }

        public UITexture ItemTexture;

        public UICache messageBtn;
        public UICache otherBtn;
        public UICache closeBtn;

        public UILabel messageLabel;
        public UILabel otherLabel;
        public UILabel closeLabel;

        protected override void OnBuild()
        {
            var param = (Params)ParamBuffer;
            ItemTexture.SetTexture(param.itemPath);
            if (param.special)
            {
                BtnOkVisible = false;
                BtnCancelVisible = false;
                messageBtn.gameObject.SetActive(true);
                messageLabel.text = param.messageText;
                otherBtn.gameObject.SetActive(true);
                otherLabel.text = param.otherText;
                closeBtn.gameObject.SetActive(true);
                closeLabel.text = param.closeText;
            }
        }

        public void OnMessagePurchase()
        {
            Choose(true, true);
        }

        public void OnOtherPurchase()
        {
            Choose(true, false);
        }

        public void OnClosePurchase()
        {
            Choose(false, false);
        }

        /// <summary>
        /// Message billing gives isOk true and isMessagePurchase true, other billing gives true and
        /// false, and close gives false and false. So isMessagePurchase is true only together with
        /// isOk.
        /// </summary>
        private void Choose(bool isOk, bool isMessagePurchase)
        {
            var result = (Result)RetBuffer;
            result.isOk = isOk;
            result.isMessagePurchase = isMessagePurchase;
            Close();
        }

        /// <summary>
        /// Supplies the subclass Result, so the cast of RetBuffer to Result in Choose holds.
        /// </summary>
        protected override Popup.Result AllocResultType()
        {
            return new Result();
        }
    }
}
