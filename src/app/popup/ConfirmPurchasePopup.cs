using com.quaretra.superstar.app.view;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Purchase confirmation with the product image ("Popup_Confirm_Purchase"). Unless special, it
    /// offers the message purchase as a choice, reported through Result.isMessagePurchase.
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

        protected override Popup.Result AllocResultType()
        {
            return new Result();
        }
    }
}
