using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client.model.type;
using UnityEngine;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Shows the cards received ("Popup_Card_Get"). Result.isEquip asks for them to be equipped;
    /// the popup offers no such choice until cards can be equipped.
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

        /// <summary>
        /// The pack the cards came in; a sheet (index -1) has none.
        /// </summary>
        public UISprite Pack;

        /// <summary>
        /// The hidden card that each card received is made from, beside it.
        /// </summary>
        public CardObject Card;

        protected override void OnBuild()
        {
            var param = (Params)ParamBuffer;

            Pack.gameObject.SetActive(0 <= param.packSpriteIndex);
            Pack.spriteName = "cardpack_" + param.packSpriteIndex;

            for (int i = 0; i < param.cardParams.Length; i++)
            {
                CardObject card = (CardObject)Instantiate(Card);
                card.name = i.ToString();
                card.transform.parent = Card.transform.parent;
                card.gameObject.SetActive(true);
                card.Refresh(param.cardParams[i]);
            }
        }

        protected override Popup.Result AllocResultType()
        {
            return new Result();
        }
    }
}
