/*
 * Builds the shop's card pack list from the card store table, keeping only the rows whose
 * targetChannel equals the login channel id number. Each kept row is wrapped in Data, and its
 * product image download is registered with AssetControl as it is added. The list is then sorted
 * by Index. Data reads its fields straight from the wrapped asset.
 */
using com.quaretra.superstar.client.storage;
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control.contents
{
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

		/// <summary>
		/// Every pack of the channel, in Index order.
		/// </summary>
		public static FastArray<Data>			DisplayList { get; private set; }

		public static void Open ()
		{
			// The channel is read once for each Open; running Open again rebuilds the whole list
			// for the channel current at that moment.
			int channelId = LoginControl.ChannelIdNumber;

			// The capacity covers every row of the table, although the channel filter may keep
			// fewer.
			DisplayList = new FastArray<Data>(Storage<short, CardStoreData>.Count);

			foreach (CardStoreData asset in Storage<short, CardStoreData>.Values)
			{
				if (asset.targetChannel == channelId)
				{
					Data data	= new Data(asset);
					DisplayList.Add(data);
					// Reading the property here builds and caches the path before it is
					// registered.
					AssetControl.AddDownloadPath(data.ProductImageDownloadPath);
				}
			}

			// For example, packs with Index 3, 1, 2 end up in the order 1, 2, 3.
			DisplayList.Sort((l, r) => l.Index.CompareTo(r.Index));
		}
	}
}
