using System;
using UnityEngine;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The card table and the shared card frame textures.
    /// </summary>
    public static class CardControl
    {
        public enum SIZE
        {
            Small,
            Large,
        }

        public class Data
        {
            public short GroupCode { get; set; }
            public string GroupName { get; set; }
            public short ArtistCode { get; set; }
            public ArtistControl.Data Artist { get; set; }
            public ThemeControl.Data Theme { get; set; }
            public WWWFile.DownloadPath SmallImageDownloadPath { get; set; }
            public WWWFile.DownloadPath LargeImageDownloadPath { get; set; }
        }

        /// <summary>
        /// Card frames by grade.
        /// </summary>
        public static Texture2D[] SmallTierTextures { get; private set; }
        public static Texture2D[] LargeTierTextures { get; private set; }

        public static Texture2D EmptySmallTierTexture { get; private set; }
        public static Texture2D EmptyLargeTierTexture { get; private set; }
        public static Texture2D NullTexture { get; private set; }

        public static void LoadTextures()
        {
            throw new NotImplementedException();
        }

        public static void UnloadTextures()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The level marks of a card of the given kind and grade.
        /// </summary>
        public static Texture2D[] GetSmallLevelTextures(bool isRCard, int grade)
        {
            throw new NotImplementedException();
        }

        public static Texture2D[] GetLargeLevelTextures(bool isRCard, int grade)
        {
            throw new NotImplementedException();
        }

        public static Data Find(short code)
        {
            throw new NotImplementedException();
        }
    }
}
