using UnityEngine;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.client.storage;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The music table; its Data are the rows of the table.
    /// </summary>
    public static class MusicControl
    {
        public class Data
        {
            /// <summary>
            /// One condition for earning a star.
            /// </summary>
            public class StarAcquireData
            {
                public StarAchieveType Condition { get; set; }
                public int Value { get; set; }
            }

            public short Code { get; set; }
            public string MusicName { get; set; }
            public MusicType MusicType { get; set; }
            public short GroupCode { get; set; }
            public string DisplayGroupName { get; set; }
            /// <summary>
            /// Album image URL.
            /// </summary>
            public string AlbumImage { get; set; }
            public Color AlbumColorBg { get; set; }
            public Color AlbumColorFont { get; set; }
            /// <summary>
            /// Price in diamonds of unlocking the music.
            /// </summary>
            public int UnlockPrice { get; set; }
            /// <summary>
            /// The star conditions of each difficulty, by Difficult.
            /// </summary>
            public StarAcquireData[][] Stars { get; set; }

            private WWWFile.DownloadPath albumImageDownloadPath;

            public GroupControl.Data Group
            {
                get { return GroupControl.Find(GroupCode); }
            }

            public WWWFile.DownloadPath AlbumImageDownloadPath
            {
                get { return albumImageDownloadPath ?? (albumImageDownloadPath = new WWWFile.DownloadPath(AlbumImage, AssetControl.MakeMusicAlbumImageFilePath(Code), UriQuery.ExtractQueryText(AlbumImage))); }
            }

            public StarAcquireData[] GetStarDatas(Difficult difficult)
            {
                return Stars[(int)difficult];
            }
        }

        /// <summary>
        /// Returns null for an unknown code.
        /// </summary>
        public static Data GetData(short code)
        {
            return Storage<short, Data>.Find(code);
        }
    }
}
