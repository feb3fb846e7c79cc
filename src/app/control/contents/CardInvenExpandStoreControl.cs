using System;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control.contents
{
	//--------------------------------------------------------------------------------
	// カードインベントリ拡張購入
	//--------------------------------------------------------------------------------
	/// <summary>
	/// The steps of the card inventory expansion, bought with diamonds.
	/// </summary>
	public class CardInvenExpandStoreControl
	{
		public class Data
		{
			/// <summary>
			/// CARD_INVENTORY_EXPAND.
			/// </summary>
			public ItemCategory			PaymentType			{ get; set; }
			public int					Price				{ get; set; }
			public int					Quantity			{ get; set; }
			public int					BonusQuantity		{ get; set; }
			public WWWFile.DownloadPath	ProductImageDownloadPath		{ get; set; }
			public WWWFile.DownloadPath	ProductSmallImageDownloadPath	{ get; set; }
		}

		/// <summary>
		/// Number of slots the expansion shows in the shop.
		/// </summary>
		public static int				DisplayCount { get; private set; }

		/// <summary>
		/// The first step.
		/// </summary>
		public static Data First
		{
			get { throw new NotImplementedException(); }
		}

		/// <summary>
		/// The next step after the given number of expansions; null when there is none.
		/// </summary>
		public static Data Find (int expandCount)
		{
			throw new NotImplementedException();
		}
	}
}
