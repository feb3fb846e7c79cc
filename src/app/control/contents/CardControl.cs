/*
 * Serves card rows by code and loads the shared card frame and level star textures from Resources.
 * LoadTextures must run before the tier arrays, the empty and null textures or the level getters
 * are used; UnloadTextures clears every one of those references, so LoadTextures has to run again
 * before the next use. All per-grade textures are indexed by the integer value of CardGrade, and
 * their resource names are built from the enum member names.
 */
using System;
using UnityEngine;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.client.storage;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The card table, whose Data are the rows of the table, and the shared card frame textures.
    /// </summary>
    public static class CardControl
    {
        public enum SIZE
        {
            Small,
            Large,
        }

        /// <summary>
        /// A card: an artist in a theme.
        /// </summary>
        public class Data
        {
            public short Code { get; set; }
            public short GroupCode { get; set; }
            public short ArtistCode { get; set; }
            public short ThemeCode { get; set; }
            // Image URLs.
            public string SmallImage { get; set; }
            public string LargeImage { get; set; }

            private WWWFile.DownloadPath smallImageDownloadPath;
            private WWWFile.DownloadPath largeImageDownloadPath;

            /// <summary>
            /// Looks the group up in the group table on each read; nothing is cached, unlike the
            /// download paths.
            /// </summary>
            public string GroupName
            {
                get { return GroupControl.Find(GroupCode).Name; }
            }
            /// <summary>
            /// Reads the artist table again on each access, so it returns null when ArtistCode is
            /// unknown.
            /// </summary>
            public ArtistControl.Data Artist
            {
                get { return ArtistControl.Find(ArtistCode); }
            }
            public ThemeControl.Data Theme
            {
                get { return ThemeControl.Find(ThemeCode); }
            }

            /// <summary>
            /// Built on first read and cached, like the artist image paths; the local file path
            /// comes from the card code, not from the artist.
            /// </summary>
            public WWWFile.DownloadPath SmallImageDownloadPath
            {
                get { return smallImageDownloadPath ?? (smallImageDownloadPath = new WWWFile.DownloadPath(SmallImage, AssetControl.MakeCardSmallImageFilePath(Code), UriQuery.ExtractQueryText(SmallImage))); }
            }
            public WWWFile.DownloadPath LargeImageDownloadPath
            {
                get { return largeImageDownloadPath ?? (largeImageDownloadPath = new WWWFile.DownloadPath(LargeImage, AssetControl.MakeCardLargeImageFilePath(Code), UriQuery.ExtractQueryText(LargeImage))); }
            }
        }

        /// <summary>
        /// Card frames by grade.
        /// </summary>
        public static Texture2D[] SmallTierTextures { get; private set; }
        public static Texture2D[] LargeTierTextures { get; private set; }

        /// <summary>
        /// Level stars by kind (normal 0, R card 1) and grade: the empty and the full star.
        /// </summary>
        private static Texture2D[,][] SmallLevelTextures;
        private static Texture2D[,][] LargeLevelTextures;

        public static Texture2D EmptySmallTierTexture { get; private set; }
        public static Texture2D EmptyLargeTierTexture { get; private set; }
        public static Texture2D NullTexture { get; private set; }

        public static void LoadTextures()
        {
            // The loop casts 0 to count-1 back to CardGrade, so the grades are taken to be
            // consecutive from 0; a value with no enum member would appear as a number in the
            // resource path.
            int count = Enum.GetValues(typeof(CardGrade)).Length;
            SmallTierTextures = new Texture2D[count];
            LargeTierTextures = new Texture2D[count];
            // The first dimension has two rows, one for each kind; each cell receives its own
            // two-element array from LoadLevelTextures.
            SmallLevelTextures = new Texture2D[2, count][];
            LargeLevelTextures = new Texture2D[2, count][];
            for (int i = 0; i < count; i++)
            {
                SmallTierTextures[i] = Resources.Load<Texture2D>("Textures/Card/tier_small_" + (CardGrade)i);
                LargeTierTextures[i] = Resources.Load<Texture2D>("Textures/Card/tier_large_" + (CardGrade)i);
                for (int r = 0; r < 2; r++)
                {
                    // For r = 1 and a grade named X, the path is Textures/Card/level_small_r_X,
                    // followed by _empty or _full; for r = 0, the r_ part is left out.
                    SmallLevelTextures[r, i] = LoadLevelTextures("Textures/Card/level_small_" + (r == 1 ? "r_" : "") + (CardGrade)i);
                    LargeLevelTextures[r, i] = LoadLevelTextures("Textures/Card/level_large_" + (r == 1 ? "r_" : "") + (CardGrade)i);
                }
            }
            EmptySmallTierTexture = Resources.Load<Texture2D>("Textures/Card/tier_small_empty");
            EmptyLargeTierTexture = Resources.Load<Texture2D>("Textures/Card/tier_large_empty");
            NullTexture = Resources.Load<Texture2D>("Textures/Card/null");
        }

        private static Texture2D[] LoadLevelTextures(string path)
        {
            // Index 0 holds the empty star and index 1 the full star. Resources.Load returns null
            // for a missing asset, so a missing file leaves a null in the array rather than
            // raising an error here.
            return new Texture2D[] { Resources.Load<Texture2D>(path + "_empty"), Resources.Load<Texture2D>(path + "_full") };
        }

        /// <summary>
        /// Only the static references are cleared; no Resources unload method is called here.
        /// </summary>
        public static void UnloadTextures()
        {
            SmallTierTextures = null;
            LargeTierTextures = null;
            SmallLevelTextures = null;
            LargeLevelTextures = null;
            EmptySmallTierTexture = null;
            EmptyLargeTierTexture = null;
            NullTexture = null;
        }

        /// <summary>
        /// The level marks of a card of the given kind and grade.
        /// </summary>
        public static Texture2D[] GetSmallLevelTextures(bool isRCard, int grade)
        {
            // The grade indexes the array directly, so it must lie in 0 to count-1 of CardGrade,
            // or an IndexOutOfRangeException is thrown.
            return SmallLevelTextures[isRCard ? 1 : 0, grade];
        }

        public static Texture2D[] GetLargeLevelTextures(bool isRCard, int grade)
        {
            return LargeLevelTextures[isRCard ? 1 : 0, grade];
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
