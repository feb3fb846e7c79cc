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
	}
}
