/*
 * Looks up artist rows by their short code and gives each row a download descriptor for each of
 * its four images. Each descriptor pairs the image URL with the local file path that AssetControl
 * derives from the artist code, plus the query text taken from that URL. A descriptor is built on
 * the first read of its property and kept in a private field afterwards.
 */
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.client.storage;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The artist table; its Data are the rows of the table.
    /// </summary>
    public static class ArtistControl
    {
        public class Data
        {
            public short Code { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// Position in the group; null when the artist has none.
            /// </summary>
            public PositionType? Position { get; set; }

            // Image URLs.
            public string ProfileImage { get; set; }
            public string NameImage { get; set; }
            public string SmallEmptyImage { get; set; }
            public string LargeEmptyImage { get; set; }

            /// <summary>
            /// Each field is filled on the first read of its property and reused after that, so
            /// changing an image URL or Code later leaves the cached path as it was.
            /// </summary>
            private WWWFile.DownloadPath profileImageDownloadPath;
            private WWWFile.DownloadPath nameImageDownloadPath;
            private WWWFile.DownloadPath smallEmptyImageDownloadPath;
            private WWWFile.DownloadPath largeEmptyImageDownloadPath;

            public WWWFile.DownloadPath ProfileImageDownloadPath
            {
                get { return profileImageDownloadPath ?? (profileImageDownloadPath = MakeDownloadPath(ProfileImage, AssetControl.MakeArtistProfileImageFilePath(Code))); }
            }
            public WWWFile.DownloadPath NameImageDownloadPath
            {
                get { return nameImageDownloadPath ?? (nameImageDownloadPath = MakeDownloadPath(NameImage, AssetControl.MakeArtistNameImageFilePath(Code))); }
            }
            public WWWFile.DownloadPath SmallEmptyImageDownloadPath
            {
                get { return smallEmptyImageDownloadPath ?? (smallEmptyImageDownloadPath = MakeDownloadPath(SmallEmptyImage, AssetControl.MakeArtistSmallEmptyImageFilePath(Code))); }
            }
            public WWWFile.DownloadPath LargeEmptyImageDownloadPath
            {
                get { return largeEmptyImageDownloadPath ?? (largeEmptyImageDownloadPath = MakeDownloadPath(LargeEmptyImage, AssetControl.MakeArtistLargeEmptyImageFilePath(Code))); }
            }

            /// <summary>
            /// The same URL serves both as the download source and as the text the query part is
            /// extracted from.
            /// </summary>
            private static WWWFile.DownloadPath MakeDownloadPath(string url, string file)
            {
                return new WWWFile.DownloadPath(url, file, UriQuery.ExtractQueryText(url));
            }
        }

        /// <summary>
        /// Returns null for an unknown code.
        /// </summary>
        public static Data Find(short code)
        {
            // The code is passed to the storage as it is; nothing here checks its range.
            return Storage<short, Data>.Find(code);
        }
    }
}
