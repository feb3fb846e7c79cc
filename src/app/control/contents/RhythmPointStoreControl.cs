/*
 * Builds this channel's store from the rhythm point store table, wrapping each matching row in a
 * Data. Open must run before Find, since both Map and DisplayList are created only there. Open
 * registers every channel item's product image with AssetControl, even for items not displayed
 * now, and a later Open replaces both collections with new Data.
 */
using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.storage;
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.app.util;

namespace com.quaretra.superstar.app.control.contents
{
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
				// Open makes new Data objects, so a cleared flag is true again after each Open
				// until a purchase or the server's status clears it.
				this.IsFirstPurchase = true;
			}

			public short				Code				{ get { return Asset.code; } }
			public Term					DisplayTerm			{ get { return TypeUtility.ToTerm(Asset, 5, -5); } }
			public int					Index				{ get { return Asset.index; } }
			public double				Price				{ get { return Asset.price; } }
			public string				ProductCode			{ get { return Asset.productCode; } }
			/// <summary>
			/// Read through LocaleControl on each access, so the name follows the current locale
			/// rather than one fixed at Open.
			/// </summary>
			public string				ProductName			{ get { return LocaleControl.GetString(Asset.productName); } }
			public string				ProductNameForIap1	{ get { return LocaleControl.GetString(Asset.productNameForIap1); } }
			public string				ProductNameForIap2	{ get { return LocaleControl.GetString(Asset.productNameForIap2); } }

			private WWWFile.DownloadPath	ProductImageDownloadPath_;
			public WWWFile.DownloadPath	ProductImageDownloadPath
			{
				get
				{
					// The path is built on first access and kept, so Open's registration and later
					// reads share one object.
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
		/// <summary>
		/// The items whose display term contained the time of Open, in Index order.
		/// </summary>
		public static FastArray<Data>			DisplayList { get; private set; }

		public static void Open ()
		{
			int channelId = LoginControl.ChannelIdNumber;
			DateTime now = TimeControl.CurrentTime;

			// Sized to the whole table, which bounds this channel's share.
			Map = new Dictionary<short, Data>(Storage<short, RhythmPointStoreData>.Count);
			DisplayList = new FastArray<Data>(Storage<short, RhythmPointStoreData>.Count);

			foreach (KeyValuePair<short, RhythmPointStoreData> entry in Storage<short, RhythmPointStoreData>.KeyValues)
			{
				if (entry.Value.targetChannel == channelId)
				{
					Data data	= new Data(entry.Value);
					Map.Add(entry.Key, data);
					AssetControl.AddDownloadPath(data.ProductImageDownloadPath);
					// Every item is judged against the one time read at Open, so the list does not
					// change as the clock moves until Open runs again.
					if (data.IsDisplayed(now) == true)
					{
						DisplayList.Add(data);
					}
				}
			}

			// Items are added in table order, so this sort gives the display order.
			DisplayList.Sort((l, r) => l.Index.CompareTo(r.Index));
		}

		/// <summary>
		/// Returns null when the code is not in this channel's store.
		/// </summary>
		public static Data Find (short code)
		{
			Data value;
			if (Map.TryGetValue(code, out value) == true)
			{
				return value;
			}
			return null;
		}
	}
}
