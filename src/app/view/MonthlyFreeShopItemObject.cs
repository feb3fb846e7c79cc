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

		public UILabel Days;

		/// <summary>
		/// The days left show only while the subscription runs; a started day counts as a day.
		/// </summary>
		public override void Refresh(ShopItemObject.Params p)
		{
			var param = (Params)p;
			base.Refresh(p);
			Days.gameObject.SetActive(TimeSpan.Zero < param.remainingTime);
			Days.text = string.Format("{0} {1}", (int)Math.Ceiling(param.remainingTime.TotalDays), param.daysText);
		}
	}
}
