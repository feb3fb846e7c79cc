using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The main card of the inventory: the card equipped for a member of the group, which can be
	/// taken off, or the member's empty card.
	/// </summary>
	public class InvenCardMain : View
	{
		public Transform CardBase;
		public UILabel NameLabel;
		public GameObject BtnUnequip;

		private CardObject Card;

		public void Refresh(InventoryControl.CardItem cardItem, ArtistControl.Data artist)
		{
			if (Card == null)
			{
				Card = InvenCardInfo.Build(Define.LargeCardObjectPath, CardBase).GetComponent<CardObject>();
			}
			Card.Refresh(ViewControl.GetCardViewData(CardControl.SIZE.Large, cardItem, artist));
			NameLabel.text = InvenCardInfo.ToName(cardItem, artist);
			BtnUnequip.SetActive(cardItem != null);
		}
	}
}
