using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The selected or equipped card's details in the inventory: the large card, its name, and its
	/// ability and theme panels, built from their prefabs when the panel first shows.
	/// </summary>
	public class InvenCardInfo : View
	{
		public Transform CardBase;
		public Transform AbilityBase;
		public Transform ThemeBase;
		public UILabel NameLabel;
		/// <summary>
		/// The selected card's buttons (the equip panel has none), hidden while another panel
		/// works on the card.
		/// </summary>
		public GameObject Buttons;
		public GameObject BtnSell;
		public GameObject BtnIntensify;
		public GameObject BtnEquip;

		public CardObject Card { get; private set; }
		public CardInfoAbility Ability { get; private set; }
		public CardInfoTheme Theme { get; private set; }

		void Awake()
		{
			Card = Build(Define.LargeCardObjectPath, CardBase).GetComponent<CardObject>();
			Ability = Build(Define.CardInfoAbilityPath, AbilityBase).GetComponent<CardInfoAbility>();
			Theme = Build(Define.CardInfoThemePath, ThemeBase).GetComponent<CardInfoTheme>();
		}

		public static GameObject Build(string prefab, Transform parent)
		{
			GameObject go = (GameObject)Instantiate(Resources.Load<GameObject>(prefab));
			go.transform.parent = parent;
			return go;
		}

		/// <summary>
		/// With no card, the artist's empty card and empty panels.
		/// </summary>
		public void Refresh(InventoryControl.CardItem cardItem, ArtistControl.Data artist)
		{
			Card.Refresh(ViewControl.GetCardViewData(CardControl.SIZE.Large, cardItem, artist));
			Ability.Refresh(ViewControl.GetAbilityInfoViewData(cardItem));
			Theme.Refresh(ViewControl.GetThemeInfoViewData(cardItem));
			NameLabel.text = ToName(cardItem, artist);
		}

		/// <summary>
		/// The artist, and the theme, grade and level of the card when there is one.
		/// </summary>
		public static string ToName(InventoryControl.CardItem cardItem, ArtistControl.Data artist)
		{
			if (cardItem == null)
			{
				return artist.Name;
			}
			return string.Format(LocaleControl.GetString(34103001), artist.Name, cardItem.Card.Theme.Name, (CardGrade)cardItem.Grade, cardItem.Level);
		}
	}
}
