using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control.contents
{
	//--------------------------------------------------------------------------------
	// カードパック購入
	//--------------------------------------------------------------------------------
	/// <summary>
	/// The card packs, bought with diamonds (premium) or rhythm points (normal).
	/// </summary>
	public class CardStoreControl
	{
		public class Data
		{
			public short				Code				{ get; set; }
			public int					Index				{ get; set; }
			/// <summary>
			/// CARD_PACK_NORMAL or CARD_PACK_PREMIUM.
			/// </summary>
			public ItemCategory			PaymentType			{ get; set; }
			public int					Price				{ get; set; }
			public int					Quantity			{ get; set; }
			public int					BonusQuantity		{ get; set; }
			public WWWFile.DownloadPath	ProductImageDownloadPath	{ get; set; }
		}

		public static FastArray<Data>			DisplayList { get; private set; }
	}
}
