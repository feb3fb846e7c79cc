using System.Collections.Generic;
using com.quaretra.superstar.client.storage;
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control.contents
{
	/// <summary>
	/// The steps of the card inventory expansion, bought with diamonds, keyed by the expansions
	/// already bought.
	/// </summary>
	public class CardInvenExpandStoreControl
	{
		public class Data
		{
			public Data (CardInvenExpandStoreData asset)
			{
				this.Asset = asset;
			}

			/// <summary>
			/// CARD_INVENTORY_EXPAND.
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
																			   AssetControl.MakeCardInvenExpandStoreImageFilePath(Asset.code),
																			   UriQuery.ExtractQueryText(Asset.productImage),
																			   false);
					}
					return ProductImageDownloadPath_;
				}
			}

			private WWWFile.DownloadPath	ProductSmallImageDownloadPath_;
			public WWWFile.DownloadPath	ProductSmallImageDownloadPath
			{
				get
				{
					if (ProductSmallImageDownloadPath_ == null)
					{
						ProductSmallImageDownloadPath_	= new WWWFile.DownloadPath(Asset.productSmallImage,
																			   AssetControl.MakeCardInvenExpandStoreSmallImageFilePath(Asset.code),
																			   UriQuery.ExtractQueryText(Asset.productSmallImage),
																			   false);
					}
					return ProductSmallImageDownloadPath_;
				}
			}

			private CardInvenExpandStoreData Asset;
		}

		public static Dictionary<short, Data>	Map { get; private set; }

		/// <summary>
		/// Number of slots the expansion shows in the shop: the next step only.
		/// </summary>
		public static int				DisplayCount { get; private set; }

		/// <summary>
		/// The first step.
		/// </summary>
		public static Data First { get; private set; }

		public static void Open ()
		{
			First = null;

			Map = new Dictionary<short, Data>(Storage<short, CardInvenExpandStoreData>.Count);

			foreach (KeyValuePair<short, CardInvenExpandStoreData> entry in Storage<short, CardInvenExpandStoreData>.KeyValues)
			{
				Data data	= new Data(entry.Value);
				Map.Add(entry.Key, data);
				AssetControl.AddDownloadPath(data.ProductImageDownloadPath);
				if (First == null)
				{
					First = data;
				}
			}

			DisplayCount = (0 < Map.Count) ? 1 : 0;
		}

		/// <summary>
		/// The next step after the given number of expansions; null when there is none.
		/// </summary>
		public static Data Find (int expandCount)
		{
			Data value;
			if (Map.TryGetValue((short)expandCount, out value) == true)
			{
				return value;
			}
			return null;
		}
	}
}
