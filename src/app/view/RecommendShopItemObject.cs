using System;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A slot of the Recommend menu, with its time or level limit.
	/// </summary>
	public class RecommendShopItemObject : ShopItemObject
	{
		public new class Params : ShopItemObject.Params
		{
			public bool isTimeLimit;
			public string timeLimitHeader;
			public bool isLevelLimit;
			public string levelLimit;
			public bool isTimeLimitEmpty;
			public string timeLimitEmpty;
		}

		public void RefreshRemainingTime(string text)
		{
			throw new NotImplementedException();
		}
	}
}
