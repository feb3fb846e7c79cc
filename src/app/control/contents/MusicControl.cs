using System;
using UnityEngine;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The music table.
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
            public GroupControl.Data Group { get; set; }
            public string DisplayGroupName { get; set; }
            public WWWFile.DownloadPath AlbumImageDownloadPath { get; set; }
            public Color AlbumColorBg { get; set; }
            public Color AlbumColorFont { get; set; }
            /// <summary>
            /// Price in diamonds of unlocking the music.
            /// </summary>
            public int UnlockPrice { get; set; }

            public StarAcquireData[] GetStarDatas(Difficult difficult)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns null for an unknown code.
        /// </summary>
        public static Data GetData(short code)
        {
            throw new NotImplementedException();
        }
    }
}
