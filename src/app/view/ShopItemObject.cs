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
		public UITexture Image;
		public GameObject FirstPurchase;

		public bool IsVisible
		{
			set
			{
				gameObject.SetActive(value);
			}
		}

		/// <summary>
		/// A disabled slot takes no taps: its collider is off.
		/// </summary>
		public virtual void Refresh(Params p)
		{
			Image.SetTexture(p.itemPath);
			FirstPurchase.SetActive(p.isFirstPurchase);
			GetComponent<Collider>().enabled = p.isEnabled;
		}
	}
}
