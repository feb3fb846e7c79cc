namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A shop slot that shows its price, or the "max" text.
	/// </summary>
	public class PriceShopItemObject : ShopItemObject
	{
		public new class Params : ShopItemObject.Params
		{
			public bool isPriceMax;
			public string price;
		}

		public UILabel Price;
		public UISprite PriceIcon;

		/// <summary>
		/// The "max" text stands alone, without the currency icon.
		/// </summary>
		public override void Refresh(ShopItemObject.Params p)
		{
			var param = (Params)p;
			base.Refresh(p);
			Price.text = param.price;
			PriceIcon.gameObject.SetActive(!param.isPriceMax);
		}
	}
}
