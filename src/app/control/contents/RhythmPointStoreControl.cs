using System;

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
			public Data ()
			{
				this.IsFirstPurchase = true;
			}

			public short				Code				{ get; set; }
			public double				Price				{ get; set; }
			public string				ProductCode			{ get; set; }
			public string				ProductName			{ get; set; }
			public string				ProductNameForIap1	{ get; set; }
			public string				ProductNameForIap2	{ get; set; }
			public WWWFile.DownloadPath	ProductImageDownloadPath	{ get; set; }

			/// <summary>
			/// Starts true; cleared by a purchase or by the server's first-purchase status.
			/// </summary>
			public bool IsFirstPurchase { get; set; }
		}

		public static FastArray<Data>			DisplayList { get; private set; }

		/// <summary>
		/// Returns null when the code is not in this channel's store.
		/// </summary>
		public static Data Find (short code)
		{
			throw new NotImplementedException();
		}
	}
}
