using System;
using System.Collections.Generic;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The news pages of the lobby, downloaded from the CDN.
    /// </summary>
    public static class NewsControl
    {
        public class Data
        {
            public WWWFile.DownloadPath ImageDownloadPath { get; set; }
            /// <summary>
            /// Where a tap on the page leads (ss://..., http(s)://...).
            /// </summary>
            public Uri Uri { get; set; }
        }

        /// <summary>
        /// The pages shown now, in order.
        /// </summary>
        public static List<Data> DisplayList { get; private set; }

        /// <summary>
        /// True when the news list should be downloaded again.
        /// </summary>
        public static bool CheckForUpdate(DateTime now)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Downloads the news list and its version file, then calls done.
        /// </summary>
        public static void Update(string versionUrl, string versionSavePath, string url, string savePath, bool useIndicator, bool force, Action done)
        {
            throw new NotImplementedException();
        }

        public static void UpdateDisplayList()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Loads the images of the first count pages, then calls done.
        /// </summary>
        public static void PreloadNewsPage(int count, Action done)
        {
            throw new NotImplementedException();
        }
    }
}
