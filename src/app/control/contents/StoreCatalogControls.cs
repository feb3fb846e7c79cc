/*
 * Keeps five store catalogs in memory (diamond, headphone, monthly fee, package and recommend),
 * each held by a static control class with the same life cycle. Open clears any earlier state and
 * marks the control opened. It then copies every storage record whose targetChannel matches the
 * logged-in channel into Map, keyed by the storage key, registers the record's image download
 * paths with AssetControl, and calls UpdateDisplayList. UpdateDisplayList rebuilds DisplayList
 * from Map against TimeControl.CurrentTime and can be called again to refresh it. Find looks up
 * Map by code, Close drops both collections, and both Find and UpdateDisplayList do nothing while
 * the control is closed.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using com.quaretra.superstar.client.storage;
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.app.util;

namespace com.quaretra.superstar.app.control.contents
{
	/// <summary>
	/// Static catalog of diamond products for the logged-in channel; Map and DisplayList exist only
	/// between Open and Close and are shared by every caller.
	/// </summary>
	public class DiamondStoreControl
	{
		/// <summary>
		/// Read-only view over one DiamondStoreData record that adds localized names, a cached
		/// image download path and a per-item purchase flag; every getter except
		/// ProductImageDownloadPath reads the record again on each call.
		/// </summary>
		public class Data
		{
			public Data (DiamondStoreData asset)
			{
				this.Asset = asset;
				// Every item starts as a first purchase; nothing in this class clears the flag, so
				// only outside callers change it.
				this.IsFirstPurchase = true;
			}
			
			public short 				Code 				{ get { return Asset.code; } }
			/// <summary>
			/// The term is rebuilt from the record on every access, passing the fixed offsets 5 and
			/// -5 to ToTerm; IsDisplayed and therefore UpdateDisplayList depend on it.
			/// </summary>
			public Term 				DisplayTerm 		{ get { return TypeUtility.ToTerm(Asset, 5, -5); } }
			public int 					Index 				{ get { return Asset.index; } }
			public int					Quantity			{ get { return Asset.quantity; } }
			public int					BonusQuantity		{ get { return Asset.bonusQuantity; } }
			public double				Price				{ get { return Asset.price; } }
			public string				ProductCode			{ get { return Asset.productCode; } }
			/// <summary>
			/// Asset.productName is passed to LocaleControl.GetString on each read, so the returned
			/// text follows whatever language LocaleControl holds at call time; the two IAP names
			/// below work the same way.
			/// </summary>
			public string				ProductName			{ get { return LocaleControl.GetString(Asset.productName); } }
			public string				ProductNameForIap1	{ get { return LocaleControl.GetString(Asset.productNameForIap1); } }
			public string				ProductNameForIap2	{ get { return LocaleControl.GetString(Asset.productNameForIap2); } }
			private string				ProductImageURL		{ get { return Asset.productImage; } }
			/// <summary>
			/// The local file path is derived only from Code, so the cached image location does not
			/// change when the record's image URL does.
			/// </summary>
			private string				ProductImageFile	{ get { return AssetControl.MakeDiamondStoreImageFilePath(Code); } }
			
			public int					DisplayIndex						{ get; set; }
			
			/// <summary>
			/// Backing field for the lazily built download path; stays null until
			/// ProductImageDownloadPath is first read.
			/// </summary>
			private WWWFile.DownloadPath	ProductImageDownloadPath_;
			public WWWFile.DownloadPath	ProductImageDownloadPath
			{
				get
				{
					// Built on first access and then reused, so the object Open registers with
					// AssetControl is the same instance later callers receive. The query part of
					// the image URL is extracted and passed as its own argument.
					if (ProductImageDownloadPath_ == null)
					{
						ProductImageDownloadPath_	= new WWWFile.DownloadPath(ProductImageURL,
																			   ProductImageFile,
																			   UriQuery.ExtractQueryText(ProductImageURL),
																			   false);
					}
					return ProductImageDownloadPath_;
				}
			}
			
			public bool IsFirstPurchase { get; set; }
			
			public bool IsDisplayed(DateTime now)
			{
				// True when now lies inside DisplayTerm as judged by Term.Contains;
				// UpdateDisplayList uses this to drop items outside their term.
				return (DisplayTerm.Contains(now));
			}
			
			private DiamondStoreData Asset;
		}
		private const string CLASSNAME = "DiamondStoreControl";
		
		//--------------------------------------------------------------------------------
		// Constructor
		//--------------------------------------------------------------------------------
		public DiamondStoreControl ()
		{
			
		}
		
		/// <summary>
		/// Null before the first Open and after Close; always check IsOpened, as Find does, before
		/// reading it.
		/// </summary>
		public static Dictionary<short, Data>	Map { get; private set; }
		/// <summary>
		/// Items shown at the last refresh, in ascending Index order; UpdateDisplayList replaces
		/// the whole list rather than editing it.
		/// </summary>
		public static FastArray<Data>			DisplayList { get; private set; }
		
		public static bool IsOpened { get; private set; }
		
		public static void Open ()
		{
			// Close runs first so a repeated Open replaces all earlier state; it has no effect if
			// the control was not opened.
			Close();
            // Must be set before UpdateDisplayList at the end, which returns without work while
            // the control is closed.
            IsOpened = (true);
			// The channel is read once here, so a later channel change only takes effect on the
			// next Open.
			int channelId = LoginControl.ChannelIdNumber;
			
			// Capacity is the full storage count, an upper bound because the loop below keeps only
			// records for this channel.
			Map = new Dictionary<short, Data>(Storage<short, DiamondStoreData>.Count);
			
			foreach (KeyValuePair<short, DiamondStoreData> entry in Storage<short, DiamondStoreData>.KeyValues)
			{
				if (entry.Value.targetChannel == channelId)
				{
					Data data	= new Data(entry.Value);
					Map.Add(entry.Key, data);
					// Image paths are registered as items are created; records filtered out by
					// channel never have their images registered.
					AssetControl.AddDownloadPath(data.ProductImageDownloadPath);
				}
			}
			
			UpdateDisplayList();
		}
		
		public static Data Find (short code)
		{
			Data value;
			// IsOpened is tested first so the null Map left by Close is never touched; an unknown
			// code or a closed control yields null.
			if (IsOpened == true && Map.TryGetValue(code, out value) == true)
			{
				return value;
			}
			return null;
		}
		
		public static void UpdateDisplayList ()
		{
			if (IsOpened == true)
			{
				DateTime		now			= TimeControl.CurrentTime;
				int				size		= Map.Count;
				// Items are placed into the array slot equal to their Index, which orders them by
				// Index in one pass. Indices are expected to run from 0 to Map.Count - 1 without
				// repeats. Example: three items with indices 0, 1 and 5 give an array of length 3;
				// the item with index 5 throws, is logged and left out, and slot 2 stays null.
				Data[]			asIndex		= new Data[size];
				
				foreach (Data data in Map.Values)
				{
					// An Index outside the array raises IndexOutOfRangeException, which is logged
					// so the remaining items still load; a repeated Index overwrites the earlier
					// item without any log.
					try	{ asIndex[data.Index] = data; }
					catch (Exception e) { UnityEngine.Debug.LogWarning(e); }
				}
				
				// Sized for every slot even though items outside their term are skipped, so Count
				// can be smaller than the capacity.
				DisplayList = new FastArray<Data>(asIndex.Length);
				
				for (int i = 0; i < asIndex.Length; ++i)
				{
					try
					{
						Data data	= asIndex[i];
						// An empty slot leaves data null, so this call throws; the catch logs the
						// exception and the slot number and moves on to the next slot.
						if (data.IsDisplayed(now) == true)
						{
							DisplayList.Add(data);
						}
					}
					catch (Exception e)
					{
						UnityEngine.Debug.LogWarning(e);
						UnityEngine.Debug.LogWarning("IDX:" + i);
					}
				}
			}
		}
		
		//--------------------------------------------------------------------------------
		// Dispose
		//--------------------------------------------------------------------------------
		public static void Close ()
		{
			// Only acts when opened, so calling Close twice or before Open changes nothing.
			if (IsOpened == true)
			{
				IsOpened = false;
				Map = null;
				DisplayList = null;
			}
		}
	}
	
	//--------------------------------------------------------------------------------
	// ヘッドホン購入
	//--------------------------------------------------------------------------------
	public class HeadphoneStoreControl
	{
		/// <summary>
		/// Same shape and behaviour as DiamondStoreControl.Data but over HeadphoneStoreData, with
		/// its own image file path and no DisplayIndex.
		/// </summary>
		public class Data
		{
			public Data (HeadphoneStoreData asset)
			{
				this.Asset = asset;
				this.IsFirstPurchase = true;
			}
			
			public short 				Code 				{ get { return Asset.code; } }
			/// <summary>
			/// Uses the same ToTerm offsets as the diamond store, so both stores share the same
			/// display window rules.
			/// </summary>
			public Term 				DisplayTerm 		{ get { return TypeUtility.ToTerm(Asset, 5, -5); } }
			public int 					Index 				{ get { return Asset.index; } }
			public int					Quantity			{ get { return Asset.quantity; } }
			public int					BonusQuantity		{ get { return Asset.bonusQuantity; } }
			public double				Price				{ get { return Asset.price; } }
			public string				ProductCode			{ get { return Asset.productCode; } }
			public string				ProductName			{ get { return LocaleControl.GetString(Asset.productName); } }
			public string				ProductNameForIap1	{ get { return LocaleControl.GetString(Asset.productNameForIap1); } }
			public string				ProductNameForIap2	{ get { return LocaleControl.GetString(Asset.productNameForIap2); } }
			private string				ProductImageURL		{ get { return Asset.productImage; } }
			private string				ProductImageFile	{ get { return AssetControl.MakeHeadphoneStoreImageFilePath(Code); } }
			
			private WWWFile.DownloadPath	ProductImageDownloadPath_;
			public WWWFile.DownloadPath	ProductImageDownloadPath
			{
				get
				{
					// Built once and cached, so the instance Open hands to AssetControl is the one
					// the UI later reads.
					if (ProductImageDownloadPath_ == null)
					{
						ProductImageDownloadPath_	= new WWWFile.DownloadPath(ProductImageURL,
																			   ProductImageFile,
																			   UriQuery.ExtractQueryText(ProductImageURL),
																			   false);
					}
					return ProductImageDownloadPath_;
				}
			}
			
			public bool IsFirstPurchase { get; set; }
			
			public bool IsDisplayed(DateTime now)
			{
				return (DisplayTerm.Contains(now));
			}
		
			private HeadphoneStoreData Asset;
		}

		private const string CLASSNAME = "HeadphoneStoreControl";
		
		//--------------------------------------------------------------------------------
		// Constructor
		//--------------------------------------------------------------------------------
		public HeadphoneStoreControl ()
		{
			
		}
		
		public static Dictionary<short, Data>	Map { get; private set; }
		public static FastArray<Data>			DisplayList { get; private set; }
		
		public static bool IsOpened { get; private set; }
		
		public static void Open ()
		{
			// Same sequence as DiamondStoreControl.Open: reset, mark opened, filter by the current
			// channel, register images, then build the list.
			Close();
            IsOpened = (true);
			int channelId = LoginControl.ChannelIdNumber;
			
			Map = new Dictionary<short, Data>(Storage<short, HeadphoneStoreData>.Count);
			
			foreach (KeyValuePair<short, HeadphoneStoreData> entry in Storage<short, HeadphoneStoreData>.KeyValues)
			{
				if (entry.Value.targetChannel == channelId)
				{
					Data data	= new Data(entry.Value);
					Map.Add(entry.Key, data);
					// Only the single product image is registered for headphone items.
					AssetControl.AddDownloadPath(data.ProductImageDownloadPath);
				}
			}
			
			UpdateDisplayList();
		}
		
		public static Data Find (short code)
		{
			Data value;
			if (IsOpened == true && Map.TryGetValue(code, out value) == true)
			{
				return value;
			}
			return null;
		}
		
		public static void UpdateDisplayList ()
		{
			if (IsOpened == true)
			{
				DateTime		now			= TimeControl.CurrentTime;
				int				size		= Map.Count;
				// Same slot-by-Index ordering as the diamond store: an out-of-range Index is
				// logged and dropped, and a slot left empty is logged as IDX in the second loop.
				Data[]			asIndex		= new Data[size];
				
				foreach (Data data in Map.Values)
				{
					try	{ asIndex[data.Index] = data; }
					catch (Exception e) { UnityEngine.Debug.LogWarning(e); }
				}
				
				DisplayList = new FastArray<Data>(asIndex.Length);
				
				for (int i = 0; i < asIndex.Length; ++i)
				{
					try
					{
						Data data	= asIndex[i];
						if (data.IsDisplayed(now) == true)
						{
							DisplayList.Add(data);
						}
					}
					catch (Exception e)
					{
						UnityEngine.Debug.LogWarning(e);
						UnityEngine.Debug.LogWarning("IDX:" + i);
					}
				}
			}
		}
		
		//--------------------------------------------------------------------------------
		// Dispose
		//--------------------------------------------------------------------------------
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
	
	//--------------------------------------------------------------------------------
	// 月額ストア購入
	//--------------------------------------------------------------------------------
	public class MonthlyFeeStoreControl
	{
		/// <summary>
		/// Unlike the two classes above, this view exposes the underlying record through Asset,
		/// carries the SubscribeType, has no IsFirstPurchase, and manages two images, each with its
		/// own cached download path.
		/// </summary>
		public class Data
		{
			public Data (SubscribeStoreData asset)
			{
				this.Asset = asset;
			}
			
			public SubscribeStoreData	Asset				{ get; private set; }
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
			/// <summary>
			/// Subscription kind copied straight from the record's subscribeType.
			/// </summary>
			public SubscribeType		Type				{ get { return Asset.subscribeType; } }
			private string				ProductImageURL		{ get { return Asset.productImage; } }
			private string				ProductImageFile	{ get { return AssetControl.MakeSubscribeStoreImageFilePath(Code); } }
			private string				ProductSmallImageURL{ get { return Asset.productSmallImage; } }
			/// <summary>
			/// The small image is stored at a separate path also derived only from Code, so the
			/// large and small images do not overwrite each other.
			/// </summary>
			private string				ProductSmallImageFile{ get { return AssetControl.MakeSubscribeStoreSmallImageFilePath(Code); } }

			private WWWFile.DownloadPath	ProductImageDownloadPath_;
			public WWWFile.DownloadPath	ProductImageDownloadPath
			{
				get
				{
					if (ProductImageDownloadPath_ == null)
					{
						ProductImageDownloadPath_	= new WWWFile.DownloadPath(ProductImageURL,
																			   ProductImageFile,
																			   UriQuery.ExtractQueryText(ProductImageURL),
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
					// Cached on first read like the large image path, so each Data registers and
					// exposes a single small-image instance.
					if (ProductSmallImageDownloadPath_ == null)
					{
						ProductSmallImageDownloadPath_	= new WWWFile.DownloadPath(ProductSmallImageURL,
																			   ProductSmallImageFile,
																			   UriQuery.ExtractQueryText(ProductSmallImageURL),
																			   false);
					}
					return ProductSmallImageDownloadPath_;
				}
			}
			
			public bool IsDisplayed(DateTime now)
			{
				return (DisplayTerm.Contains(now));
			}
		}

		//--------------------------------------------------------------------------------
		// ClassName
		//--------------------------------------------------------------------------------
		private const string CLASSNAME = "MonthlyFeeStoreControl";

		//--------------------------------------------------------------------------------
		// Constructor
		//--------------------------------------------------------------------------------
		public MonthlyFeeStoreControl ()
		{
			
		}
		
		public static Dictionary<short, Data>	Map { get; private set; }
		public static FastArray<Data>			DisplayList { get; private set; }
		
		public static bool IsOpened { get; private set; }
		
		public static void Open ()
		{
			Close();
            IsOpened = (true);
			int channelId = LoginControl.ChannelIdNumber;
			
			Map = new Dictionary<short, Data>(Storage<short, SubscribeStoreData>.Count);
			
			foreach (KeyValuePair<short, SubscribeStoreData> entry in Storage<short, SubscribeStoreData>.KeyValues)
			{
				if (entry.Value.targetChannel == channelId)
				{
					Data data	= new Data(entry.Value);
					Map.Add(entry.Key, data);
					AssetControl.AddDownloadPath(data.ProductImageDownloadPath);
					// Both the large and the small image are registered for every subscription
					// item kept for this channel.
					AssetControl.AddDownloadPath(data.ProductSmallImageDownloadPath);
				}
			}
			
			UpdateDisplayList();
		}
		//--------------------------------------------------------------------------------
		// Dispose
		//--------------------------------------------------------------------------------
		public static void Close ()
		{
			if (IsOpened == true)
			{
				IsOpened = false;
				Map = null;
				DisplayList = null;
			}
		}
		
		public static Data Find (short code)
		{
			Data value;
			// Returns null while closed or when the code is not in Map; the check on IsOpened
			// protects against the null Map after Close.
			if (IsOpened == true && Map.TryGetValue(code, out value) == true)
			{
				return value;
			}
			return null;
		}
		
		public static void UpdateDisplayList ()
		{
			if (IsOpened == true)
			{
				DateTime		now			= TimeControl.CurrentTime;
				int				size		= Map.Count;
				// Slot-by-Index ordering as in the other stores; the list ends up sorted by Index
				// and skips items outside their term.
				Data[]			asIndex		= new Data[size];
				
				foreach (Data data in Map.Values)
				{
					try	{ asIndex[data.Index] = data; }
					catch (Exception e) { UnityEngine.Debug.LogWarning(e); }
				}
				
				DisplayList = new FastArray<Data>(asIndex.Length);
				
				for (int i = 0; i < asIndex.Length; ++i)
				{
					try
					{
						Data data	= asIndex[i];
						if (data.IsDisplayed(now) == true)
						{
							DisplayList.Add(data);
						}
					}
					catch (Exception e)
					{
						UnityEngine.Debug.LogWarning(e);
						UnityEngine.Debug.LogWarning("IDX:" + i);
					}
				}
			}
		}
	}
	
	//--------------------------------------------------------------------------------
	// 特価パック購入
	//--------------------------------------------------------------------------------
	public class PackageStoreControl
	{
		/// <summary>
		/// Wraps a BeginnerStoreData record with the same members as MonthlyFeeStoreControl.Data
		/// except Type, including a large and a small image.
		/// </summary>
		public class Data
		{
			public Data (BeginnerStoreData asset)
			{
				this.Asset = asset;
			}
			
			public BeginnerStoreData	Asset				{ get; private set; }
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
			private string				ProductImageURL		{ get { return Asset.productImage; } }
			private string				ProductImageFile	{ get { return AssetControl.MakeBeginnerStoreImageFilePath(Code); } }
			private string				ProductSmallImageURL{ get { return Asset.productSmallImage; } }
			/// <summary>
			/// Small-image file path derived from Code, kept apart from the large-image path above.
			/// </summary>
			private string				ProductSmallImageFile{ get { return AssetControl.MakeBeginnerStoreSmallImageFilePath(Code); } }

			private WWWFile.DownloadPath	ProductImageDownloadPath_;
			public WWWFile.DownloadPath	ProductImageDownloadPath
			{
				get
				{
					if (ProductImageDownloadPath_ == null)
					{
						ProductImageDownloadPath_	= new WWWFile.DownloadPath(ProductImageURL,
																			   ProductImageFile,
																			   UriQuery.ExtractQueryText(ProductImageURL),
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
						ProductSmallImageDownloadPath_	= new WWWFile.DownloadPath(ProductSmallImageURL,
																			   ProductSmallImageFile,
																			   UriQuery.ExtractQueryText(ProductSmallImageURL),
																			   false);
					}
					return ProductSmallImageDownloadPath_;
				}
			}
			
			public bool IsDisplayed(DateTime now)
			{
				return (DisplayTerm.Contains(now));
			}
		}

		//--------------------------------------------------------------------------------
		// ClassName
		//--------------------------------------------------------------------------------
		private const string CLASSNAME = "PackageStoreControl";

		//--------------------------------------------------------------------------------
		// Constructor
		//--------------------------------------------------------------------------------
		public PackageStoreControl ()
		{
			
		}
		
		public static Dictionary<short, Data>	Map { get; private set; }
		public static FastArray<Data>			DisplayList { get; private set; }
		
		public static bool IsOpened { get; private set; }
		
		public static void Open ()
		{
			Close();
            IsOpened = (true);
			int channelId = LoginControl.ChannelIdNumber;
			
			Map = new Dictionary<short, Data>(Storage<short, BeginnerStoreData>.Count);
			
			foreach (KeyValuePair<short, BeginnerStoreData> entry in Storage<short, BeginnerStoreData>.KeyValues)
			{
				if (entry.Value.targetChannel == channelId)
				{
					Data data	= new Data(entry.Value);
					Map.Add(entry.Key, data);
					AssetControl.AddDownloadPath(data.ProductImageDownloadPath);
					// Both images of each package item are registered with AssetControl when the
					// catalog is opened.
					AssetControl.AddDownloadPath(data.ProductSmallImageDownloadPath);
				}
			}
			
			UpdateDisplayList();
		}
		//--------------------------------------------------------------------------------
		// Dispose
		//--------------------------------------------------------------------------------
		public static void Close ()
		{
			if (IsOpened == true)
			{
				IsOpened = false;
				Map = null;
				DisplayList = null;
			}
		}
		
		public static Data Find (short code)
		{
			Data value;
			if (IsOpened == true && Map.TryGetValue(code, out value) == true)
			{
				return value;
			}
			return null;
		}
		
		public static void UpdateDisplayList ()
		{
			if (IsOpened == true)
			{
				DateTime		now			= TimeControl.CurrentTime;
				int				size		= Map.Count;
				// Ordering and error handling match the other stores: out-of-range indices are
				// logged and dropped, and empty slots are logged with their position.
				Data[]			asIndex		= new Data[size];
				
				foreach (Data data in Map.Values)
				{
					try	{ asIndex[data.Index] = data; }
					catch (Exception e) { UnityEngine.Debug.LogWarning(e); }
				}
				
				DisplayList = new FastArray<Data>(asIndex.Length);
				
				for (int i = 0; i < asIndex.Length; ++i)
				{
					try
					{
						Data data	= asIndex[i];
						if (data.IsDisplayed(now) == true)
						{
							DisplayList.Add(data);
						}
					}
					catch (Exception e)
					{
						UnityEngine.Debug.LogWarning(e);
						UnityEngine.Debug.LogWarning("IDX:" + i);
					}
				}
			}
		}
	}
	
	//--------------------------------------------------------------------------------
	// おすすめストア購入
	//--------------------------------------------------------------------------------
	public class RecommendStoreControl
	{
		/// <summary>
		/// Classifies recommend items for UpdateDisplayList: TIME_LIMIT items appear only inside
		/// their term, LEVEL_LIMIT items always appear.
		/// </summary>
		public enum TYPE : int
		{
			TIME_LIMIT		= 0,
			LEVEL_LIMIT		= 1,
		}
		
		/// <summary>
		/// Recommend item view; unlike the other stores it passes 0 and 0 to ToTerm and carries a
		/// Description, an integer PaymentType, a nullable UnlockLevel and an integer Price.
		/// </summary>
		public class Data
		{
			public Data (RecommendStoreData asset)
			{
				this.Asset = asset;
			}
			
			public RecommendStoreData	Asset					{ get; private set; }
			public short				Code					{ get { return Asset.code; } }
			/// <summary>
			/// Rebuilt on every access; both Type and IsDisplayed read it, so a record without a
			/// valid term is treated as LEVEL_LIMIT.
			/// </summary>
			public Term					DisplayTerm				{ get { return TypeUtility.ToTerm(Asset, 0, 0); } }
			public int					Index					{ get { return Asset.index; } }
			public string				Description				{ get { return Asset.description; } }
			public int					PaymentType				{ get { return Asset.paymentType; } }
			/// <summary>
			/// May be null when the record carries no unlock level.
			/// </summary>
			public short?				UnlockLevel				{ get { return Asset.unlockLevel; } }
			public int					Price					{ get { return Asset.price; } }
			private string				ProductImageURL			{ get { return Asset.productImage; } }
			private string				ProductImageFile		{ get { return AssetControl.MakeRecommendStoreImageFilePath(Code); } }
			private string				ProductSmallImageURL	{ get { return Asset.productSmallImage; } }
			private string				ProductSmallImageFile	{ get { return AssetControl.MakeRecommendStoreSmallImageFilePath(Code); } }

			private WWWFile.DownloadPath	ProductImageDownloadPath_;
			public WWWFile.DownloadPath	ProductImageDownloadPath
			{
				get
				{
					if (ProductImageDownloadPath_ == null)
					{
						ProductImageDownloadPath_	= new WWWFile.DownloadPath(ProductImageURL,
																			   ProductImageFile,
																			   UriQuery.ExtractQueryText(ProductImageURL),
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
						ProductSmallImageDownloadPath_	= new WWWFile.DownloadPath(ProductSmallImageURL,
																			   ProductSmallImageFile,
																			   UriQuery.ExtractQueryText(ProductSmallImageURL),
																			   false);
					}
					return ProductSmallImageDownloadPath_;
				}
			}
			
			public TYPE					Type
			{
				get
				{
					// The choice rests only on Term.IsValid. Example: a record whose term is valid
					// counts as TIME_LIMIT even before it starts and is then listed only once its
					// term contains the current time.
					if (DisplayTerm.IsValid == true)
					{
						return TYPE.TIME_LIMIT;		// 期間表示
					}
					return TYPE.LEVEL_LIMIT;		// 時間無制限
				}
			}
			
			public bool IsDisplayed(DateTime now)
			{
				return (DisplayTerm.Contains(now));
			}
		}

		//--------------------------------------------------------------------------------
		// ClassName
		//--------------------------------------------------------------------------------
		private const string CLASSNAME = "RecommendStoreControl";

		//--------------------------------------------------------------------------------
		// Constructor
		//--------------------------------------------------------------------------------
		public RecommendStoreControl ()
		{
			
		}
		
		/// <summary>
		/// Earliest upcoming start among time-limited items, set by UpdateDisplayList; DateNone
		/// until the first update and DateTime.MaxValue when no item is waiting to start. Once the
		/// current time reaches it, a fresh UpdateDisplayList can include that item.
		/// </summary>
		public static DateTime					NextTime = System.SystemExtension.DateNone;
		public static Dictionary<short, Data>	Map { get; private set; }
		public static FastArray<Data>			DisplayList { get; private set; }
		
		public static bool IsOpened { get; private set; }
		
		public static void Open ()
		{
			Close();
            IsOpened = (true);
			int channelId = LoginControl.ChannelIdNumber;
			
			Map = new Dictionary<short, Data>(Storage<short, RecommendStoreData>.Count);
			
			foreach (KeyValuePair<short, RecommendStoreData> entry in Storage<short, RecommendStoreData>.KeyValues)
			{
				if (entry.Value.targetChannel == channelId)
				{
					Data data	= new Data(entry.Value);
					Map.Add(entry.Key, data);
					AssetControl.AddDownloadPath(data.ProductImageDownloadPath);
					AssetControl.AddDownloadPath(data.ProductSmallImageDownloadPath);
				}
			}
			
			UpdateDisplayList();
		}
		//--------------------------------------------------------------------------------
		// Dispose
		//--------------------------------------------------------------------------------
		public static void Close ()
		{
			if (IsOpened == true)
			{
				IsOpened = false;
				Map = null;
				DisplayList = null;
			}
		}
		
		public static Data Find (short code)
		{
			Data value;
			if (IsOpened == true && Map.TryGetValue(code, out value) == true)
			{
				return value;
			}
			return null;
		}
		
		public static void UpdateDisplayList ()
		{
			if (IsOpened == true)
			{
				// Reset so the minimum below is taken only over the current Map.
				NextTime		= DateTime.MaxValue;
				DateTime		now			= TimeControl.CurrentTime;
				bool			isTimeLimit	= false;
				int				size		= Map.Count;
				// Unlike the other stores, items are collected in any order and sorted afterwards,
				// so gaps or repeats in Index do not drop items.
				FastArray<Data>	eachTime	= new FastArray<Data>(size);
				
				foreach (Data data in Map.Values)
				{
					if (data.Type == TYPE.TIME_LIMIT)
					{
						// Tracks the smallest StartAt that is still at or after now. Example: now
						// 10:00, starts at 09:00, 11:00 and 12:00 give NextTime 11:00; the item
						// started at 09:00 is ignored because it has already begun.
						if (now <= data.DisplayTerm.StartAt && data.DisplayTerm.StartAt < NextTime)	NextTime = data.DisplayTerm.StartAt;
						if (data.IsDisplayed(now) == true)
						{
							// Records that at least one time-limited item is currently shown; this
							// decides whether the null entry is added below.
							isTimeLimit = true;
							eachTime.Add(data);
						}
					}
					else
					{
						// Level-limited items are listed regardless of time; any unlock-level
						// check is left to the caller.
						eachTime.Add(data);
					}
				}
				
				eachTime.Sort(
					 (Data l, Data r) => {
									// Orders by ascending Index; the comparer never returns 0, so
									// the relative order of items with equal Index is not fixed.
									if (l.Index < r.Index)	return -1; else return 1;
								});
				
				if (isTimeLimit == false)
				{
					// When no time-limited item is showing, a null is passed to AddAt with
					// position 0, so DisplayList then carries a null entry ahead of the sorted
					// items. Example: items A (time-limited, index 2, not yet started) and B
					// (level-limited, index 1) give [null, B].
					eachTime.AddAt(null, 0);
				}
				
				DisplayList = new FastArray<Data>(eachTime.Count);
				// Copies the sorted items into a list sized exactly to them; each copy is wrapped
				// so a failure is logged with its position instead of stopping the refresh.
				for (int i = 0, I = eachTime.Count ; i < I ; ++i)
				{
					try
					{
						Data data	= eachTime[i];
						DisplayList.Add(data);
					}
					catch (Exception e)
					{
						UnityEngine.Debug.LogWarning(e);
						UnityEngine.Debug.LogWarning("IDX:" + i);
					}
				}
			}
		}
		/// <summary>
		/// Close does not reset this value, so after Close and Open the earlier value comes back.
		/// </summary>
		private static int		Version_;
		/// <summary>
		/// Reads as -1 while the control is closed, and writes made while closed are ignored.
		/// </summary>
		public static int		Version 	{ get { if (IsOpened == true)	return Version_;		return -1; } set { if (IsOpened == true)	Version_ = value; } }
	}
}
