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
	}
}
