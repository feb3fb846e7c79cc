using UnityEngine;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The item picture of the purchase confirmation popup.
	/// </summary>
	public class ShopBuyItemObject : View
	{
		public class Params
		{
			public TexturePath itemPath;
			public bool isCardPack;
			public bool isNormal;
			public int packIndex;
			public string price;
			public bool isPriceMax;
			public bool isDescription;
			public bool isFirstPurchase;
		}

		public UITexture Image;
		public UISprite Pack;
		public UILabel Price;
		public UISprite PriceIcon;
		public GameObject Description;
		public GameObject FirstPurchase;

		/// <summary>
		/// A card pack shows its pack artwork; the price line is left out when the caller gives no
		/// price (the products carry theirs in their image).
		/// </summary>
		public void Refresh(Params p)
		{
			Image.SetTexture(p.itemPath);
			Pack.gameObject.SetActive(p.isCardPack);
			if (p.isCardPack)
			{
				Pack.spriteName = "cardpack_" + p.packIndex;
			}
			Price.gameObject.SetActive(p.price != null);
			Price.text = p.price ?? string.Empty;
			// Only the inventory expansion gives a price, which is paid in diamonds.
			PriceIcon.gameObject.SetActive(p.price != null && !p.isPriceMax);
			Description.SetActive(p.isDescription);
			FirstPurchase.SetActive(p.isFirstPurchase);
		}
	}
}
