namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A card-pack slot of the shop.
	/// </summary>
	public class CardShopItemObject : ShopItemObject
	{
		public new class Params : ShopItemObject.Params
		{
			public bool isNormal;
			// Pack artwork: 0 and 1 normal, 3 and 4 premium.
			public int packIndex;
		}

		public UISprite Pack;
		public UISprite PriceIcon;

		/// <summary>
		/// Normal packs are paid in rhythm points (gold), premium packs in diamonds (cash).
		/// </summary>
		public override void Refresh(ShopItemObject.Params p)
		{
			var param = (Params)p;
			base.Refresh(p);
			Pack.spriteName = "cardpack_" + param.packIndex;
			PriceIcon.spriteName = param.isNormal ? "price_gold" : "price_cash";
		}
	}
}
