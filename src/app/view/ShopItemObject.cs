using System;
using UnityEngine;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One shop slot: the product image, the first-purchase badge and the enabled state.
	/// </summary>
	public class ShopItemObject : View
	{
		public class Params
		{
			public TexturePath itemPath;
			public bool isFirstPurchase;
			public bool isEnabled = true;
		}

		public GameObject Box;

		public bool IsVisible
		{
			set
			{
				throw new NotImplementedException();
			}
		}

		public void Refresh(Params p)
		{
			throw new NotImplementedException();
		}
	}
}
