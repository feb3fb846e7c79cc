using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Shows the cards received ("Popup_Card_Get") and offers to equip them.
    /// </summary>
    public class CardGetPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public CardObject.Params[] cardParams;
            public ItemCategory itemType;
            public int packSpriteIndex;
        }

        public new class Result : Popup.Result
        {
            public bool isEquip;
        }

        protected override Popup.Result AllocResultType()
        {
            return new Result();
        }
    }
}
