using System;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A subscription slot of the shop, with the time left.
	/// </summary>
	public class MonthlyFreeShopItemObject : ShopItemObject
	{
		public new class Params : ShopItemObject.Params
		{
			public TimeSpan remainingTime;
			public string daysText;
		}
	}
}
