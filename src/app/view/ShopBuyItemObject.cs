using System;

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

		public void Refresh(Params p)
		{
			throw new NotImplementedException();
		}
	}
}
