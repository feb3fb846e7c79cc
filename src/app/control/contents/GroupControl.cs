using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.quaretra.superstar.client.storage;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The group table; its Data are the rows of the table.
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
            /// The member artist codes in group order.
            /// </summary>
            public short[] Artists { get; set; }
            /// <summary>
            /// Emblem image URL.
            /// </summary>
            public string EmblemImage { get; set; }

            private WWWFile.DownloadPath emblemImageDownloadPath;

            /// <summary>
            /// The members in group order.
            /// </summary>
            public List<ArtistControl.Data> ArtistList
            {
                get { return Artists.Select(ArtistControl.Find).ToList(); }
            }

            /// <summary>
            /// Kept in the emblem folder, beside the emblems of EmblemInfo.
            /// </summary>
            public WWWFile.DownloadPath EmblemImageDownloadPath
            {
                get
                {
                    if (emblemImageDownloadPath == null)
                    {
                        emblemImageDownloadPath = new WWWFile.DownloadPath(EmblemImage, AssetControl.PATH_FOLDER_IMAGE_EMBLEM + Code + ".i.bytes", UriQuery.ExtractQueryText(EmblemImage));
                    }
                    return emblemImageDownloadPath;
                }
            }
        }

        public static Texture2D EmptyEmblemTexture { get; private set; }

        public static void LoadTextures()
        {
            EmptyEmblemTexture = Resources.Load<Texture2D>("Textures/Group/emblem_empty");
        }

        public static void UnloadTextures()
        {
            EmptyEmblemTexture = null;
        }

        /// <summary>
        /// Returns null for an unknown code.
        /// </summary>
        public static Data Find(short code)
        {
            return Storage<short, Data>.Find(code);
        }
    }
}
