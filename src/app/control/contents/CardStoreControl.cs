using System.Collections.Generic;
using com.quaretra.superstar.client.storage;
using com.quaretra.superstar.client.model.asset;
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
			public Data (CardStoreData asset)
			{
				this.Asset = asset;
			}

			public short				Code				{ get { return Asset.code; } }
			public int					Index				{ get { return Asset.index; } }
			/// <summary>
			/// CARD_PACK_NORMAL or CARD_PACK_PREMIUM.
			/// </summary>
			public ItemCategory			PaymentType			{ get { return Asset.paymentType; } }
			public int					Price				{ get { return Asset.price; } }
			public int					Quantity			{ get { return Asset.quantity; } }
			public int					BonusQuantity		{ get { return Asset.bonusQuantity; } }

			private WWWFile.DownloadPath	ProductImageDownloadPath_;
			public WWWFile.DownloadPath	ProductImageDownloadPath
			{
				get
				{
					if (ProductImageDownloadPath_ == null)
					{
						ProductImageDownloadPath_	= new WWWFile.DownloadPath(Asset.productImage,
																			   AssetControl.MakeCardStoreImageFilePath(Code),
																			   UriQuery.ExtractQueryText(Asset.productImage),
																			   false);
					}
					return ProductImageDownloadPath_;
				}
			}

			private CardStoreData Asset;
		}

		public static Dictionary<short, Data>	Map { get; private set; }
		public static FastArray<Data>			DisplayList { get; private set; }

		public static bool IsOpened { get; private set; }

		public static void Open ()
		{
			Close();
			IsOpened = true;
			int channelId = LoginControl.ChannelIdNumber;

			Map = new Dictionary<short, Data>(Storage<short, CardStoreData>.Count);

			foreach (KeyValuePair<short, CardStoreData> entry in Storage<short, CardStoreData>.KeyValues)
			{
				if (entry.Value.targetChannel == channelId)
				{
					Data data	= new Data(entry.Value);
					Map.Add(entry.Key, data);
					AssetControl.AddDownloadPath(data.ProductImageDownloadPath);
				}
			}

			UpdateDisplayList();
		}

		/// <summary>
		/// DisplayList holds every pack in Index order.
		/// </summary>
		public static void UpdateDisplayList ()
		{
			if (IsOpened == true)
			{
				DisplayList = new FastArray<Data>(Map.Count);
				foreach (Data data in Map.Values)
				{
					DisplayList.Add(data);
				}
				DisplayList.Sort((l, r) => l.Index.CompareTo(r.Index));
			}
		}

		public static void Close ()
		{
			if (IsOpened == true)
			{
				IsOpened = false;
				Map = null;
				DisplayList = null;
			}
		}
	}
}
