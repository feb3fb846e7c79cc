using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client.model.type;
using UnityEngine;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Shows the cards received ("Popup_Card_Get"), those of a pack once the pack is opened.
    /// Result.isEquip (BtnEquip) asks for them to be equipped.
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
        /// The hidden card that each card received is made from, beside it.
        /// </summary>
        public CardObject Card;
        public GameObject BtnEquip;

        protected override void OnBuild()
        {
            var param = (Params)ParamBuffer;

            for (int i = 0; i < param.cardParams.Length; i++)
            {
                CardObject card = (CardObject)Instantiate(Card);
                card.name = i.ToString();
                card.transform.parent = Card.transform.parent;
                card.gameObject.SetActive(true);
                card.Refresh(param.cardParams[i]);
            }

            // The cards of a pack (a sheet has index -1) and the buttons show once it is opened.
            if (0 <= param.packSpriteIndex)
            {
                GameObject cards = Card.transform.parent.gameObject;
                var pack = ((GameObject)Instantiate(Resources.Load<GameObject>((param.itemType == ItemCategory.CARD_PACK_PREMIUM) ? Define.PremiumCardPackObjectPath : Define.NormalCardPackObjectPath))).GetComponent<CardPackOpenObject>();
                pack.transform.parent = transform;
                pack.RefreshPackInfo(param.packSpriteIndex, LocaleControl.GetString(34102001));
                cards.SetActive(false);
                BtnOkVisible = false;
                BtnEquip.SetActive(false);
                pack.Open(() =>
                {
                    pack.Close();
                    cards.SetActive(true);
                    BtnOkVisible = true;
                    BtnEquip.SetActive(true);
                });
            }
        }

        private void OnEquip(GameObject go)
        {
            SoundFx.Play(DefaultSoundDecide);
            RetBuffer.isOk = true;
            ((Result)RetBuffer).isEquip = true;
            Close();
        }

        protected override Popup.Result AllocResultType()
        {
            return new Result();
        }
    }
}
