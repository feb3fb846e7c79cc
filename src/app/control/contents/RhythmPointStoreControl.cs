using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.storage;
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.app.util;

namespace com.quaretra.superstar.app.control.contents
{
	//--------------------------------------------------------------------------------
	// リズムポイント購入
	//--------------------------------------------------------------------------------
	/// <summary>
	/// The rhythm point (gold) products of the channel, bought by in-app purchase.
	/// </summary>
	public class RhythmPointStoreControl
	{
		public class Data
		{
			public Data (RhythmPointStoreData asset)
			{
				this.Asset = asset;
				this.IsFirstPurchase = true;
			}

			public short				Code				{ get { return Asset.code; } }
			public Term					DisplayTerm			{ get { return TypeUtility.ToTerm(Asset, 5, -5); } }
			public int					Index				{ get { return Asset.index; } }
			public int					Quantity			{ get { return Asset.quantity; } }
			public int					BonusQuantity		{ get { return Asset.bonusQuantity; } }
			public double				Price				{ get { return Asset.price; } }
			public string				ProductCode			{ get { return Asset.productCode; } }
			public string				ProductName			{ get { return LocaleControl.GetString(Asset.productName); } }
			public string				ProductNameForIap1	{ get { return LocaleControl.GetString(Asset.productNameForIap1); } }
			public string				ProductNameForIap2	{ get { return LocaleControl.GetString(Asset.productNameForIap2); } }

			private WWWFile.DownloadPath	ProductImageDownloadPath_;
			public WWWFile.DownloadPath	ProductImageDownloadPath
			{
				get
				{
					if (ProductImageDownloadPath_ == null)
					{
						ProductImageDownloadPath_	= new WWWFile.DownloadPath(Asset.productImage,
																			   AssetControl.MakeRhythmPointStoreImageFilePath(Code),
																			   UriQuery.ExtractQueryText(Asset.productImage),
																			   false);
					}
					return ProductImageDownloadPath_;
				}
			}

			/// <summary>
			/// Starts true; cleared by a purchase or by the server's first-purchase status.
			/// </summary>
			public bool IsFirstPurchase { get; set; }

			public bool IsDisplayed(DateTime now)
			{
				return (DisplayTerm.Contains(now));
			}

			private RhythmPointStoreData Asset;
		}

		public static Dictionary<short, Data>	Map { get; private set; }
		public static FastArray<Data>			DisplayList { get; private set; }

		public static bool IsOpened { get; private set; }

		public static void Open ()
		{
			Close();
			IsOpened = true;
			int channelId = LoginControl.ChannelIdNumber;

			Map = new Dictionary<short, Data>(Storage<short, RhythmPointStoreData>.Count);

			foreach (KeyValuePair<short, RhythmPointStoreData> entry in Storage<short, RhythmPointStoreData>.KeyValues)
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
		/// Returns null when the code is not in this channel's store.
		/// </summary>
		public static Data Find (short code)
		{
			Data value;
			if (IsOpened == true && Map.TryGetValue(code, out value) == true)
			{
				return value;
			}
			return null;
		}

		/// <summary>
		/// DisplayList holds the items whose display term contains now, in Index order.
		/// </summary>
		public static void UpdateDisplayList ()
		{
			if (IsOpened == true)
			{
				DateTime now = TimeControl.CurrentTime;
				DisplayList = new FastArray<Data>(Map.Count);
				foreach (Data data in Map.Values)
				{
					if (data.IsDisplayed(now) == true)
					{
						DisplayList.Add(data);
					}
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
