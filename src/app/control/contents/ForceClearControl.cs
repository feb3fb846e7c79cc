using System;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The force-clear product (in-app purchase) of each channel.
    /// </summary>
    public static class ForceClearControl
    {
        public class Data
        {
            public double Price { get; set; }
            public string ProductCode { get; set; }
            public string ProductName { get; set; }
            public string ProductNameForIap1 { get; set; }
            public string ProductNameForIap2 { get; set; }
            public WWWFile.DownloadPath ProductImageDownloadPath { get; set; }
        }

        /// <summary>
        /// Returns null when the channel has no product.
        /// </summary>
        public static Data FindToChannel(int channelIdNumber)
        {
            throw new NotImplementedException();
        }
    }
}
