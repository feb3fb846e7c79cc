using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The group table.
    /// </summary>
    public static class GroupControl
    {
        public class Data
        {
            public short Code { get; set; }
            public string Name { get; set; }
            public int MemberCount { get; set; }
            public int SummaryCount { get; set; }
            /// <summary>
            /// The members in group order.
            /// </summary>
            public List<ArtistControl.Data> ArtistList { get; set; }
            public WWWFile.DownloadPath EmblemImageDownloadPath { get; set; }
        }

        public static Texture2D EmptyEmblemTexture { get; private set; }

        public static void LoadTextures()
        {
            throw new NotImplementedException();
        }

        public static void UnloadTextures()
        {
            throw new NotImplementedException();
        }

        public static Data Find(short code)
        {
            throw new NotImplementedException();
        }
    }
}
