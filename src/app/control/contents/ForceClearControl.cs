/*
 * Builds a map from channel number to a wrapper over each force-clear asset row in storage, and
 * registers each row's product image for download. The wrapper passes price and product code
 * straight through, resolves the names through LocaleControl on every read, and creates the image
 * download path once, on first read. Open must run before FindToChannel, as Map stays null until
 * then.
 */
using System.Collections.Generic;
using com.quaretra.superstar.client.storage;
using com.quaretra.superstar.client.model.asset;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The force-clear product (in-app purchase) of each channel.
    /// </summary>
    public static class ForceClearControl
    {
        public class Data
        {
            private ForceClearData Asset;

            public Data(ForceClearData asset)
            {
                Asset = asset;
            }

            public double Price { get { return Asset.price; } }
            public string ProductCode { get { return Asset.productCode; } }
            /// <summary>
            /// The three name properties look the text up on each read rather than storing it.
            /// </summary>
            public string ProductName { get { return LocaleControl.GetString(Asset.productName); } }
            public string ProductNameForIap1 { get { return LocaleControl.GetString(Asset.productNameForIap1); } }
            public string ProductNameForIap2 { get { return LocaleControl.GetString(Asset.productNameForIap2); } }

            private WWWFile.DownloadPath ProductImageDownloadPath_;
            public WWWFile.DownloadPath ProductImageDownloadPath
            {
                get
                {
                    if (ProductImageDownloadPath_ == null)
                    {
                        // The local file path is derived from the asset's code, not its channel,
                        // and the query text is split off the image URL.
                        ProductImageDownloadPath_ = new WWWFile.DownloadPath(Asset.productImage, AssetControl.MakeForceClearImageFilePath(Asset.code), UriQuery.ExtractQueryText(Asset.productImage), false);
                    }
                    return ProductImageDownloadPath_;
                }
            }
        }

        /// <summary>
        /// The products by channel number.
        /// </summary>
        public static Dictionary<int, Data> Map { get; private set; }

        public static void Open()
        {
            Map = new Dictionary<int, Data>(Storage<short, ForceClearData>.Count);
            foreach (ForceClearData asset in Storage<short, ForceClearData>.Values)
            {
                Data data = new Data(asset);
                // Two rows with the same targetChannel make Add throw, leaving Map partly filled.
                Map.Add(asset.targetChannel, data);
                // Reading the property here creates and caches the path, so later readers get the
                // same registered object.
                AssetControl.AddDownloadPath(data.ProductImageDownloadPath);
            }
        }

        /// <summary>
        /// Returns null when the channel has no product.
        /// </summary>
        public static Data FindToChannel(int channelIdNumber)
        {
            Data data;
            if (Map.TryGetValue(channelIdNumber, out data))
            {
                return data;
            }
            return null;
        }
    }
}
