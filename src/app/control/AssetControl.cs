using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// Asset names, download locations and local cache paths, and the download queue.
    /// </summary>
    public static class AssetControl
    {
        // Sound effects, by SoundFx name.
        public const string SOUND_SELECT = "se_select";
        public const string SOUND_DECIDE = "se_decide";
        public const string SOUND_CANCEL = "se_cancel";
        public const string SOUND_CLOSE = "se_close";
        public const string SOUND_BOUNS = "se_bonus";
        public const string SOUND_STAR = "se_star";
        public const string SOUND_NEWRECORD = "se_new_record";
        public const string SOUND_RESULTCHEER = "se_result_cheer";
        public const string SOUND_RESULTSCORE2S = "se_result_score_2s";
        public const string SOUND_OPENNORMAL = "se_open_normal";
        public const string SOUND_OPENPREMIUM = "se_open_premium";

        // Background music, by BgmPlayer name.
        public const string BGM_MAIN = "bgm_main";
        public const string BGM_SHOP = "bgm_shop";
        public const string BGM_RESULT = "bgm_result";

        // Background videos of the out-game scenes.
        public const string VIDEO_EMPTY = "movie_empty.mp4";
        public const string VIDEO_MAIN = "movie_main.mp4";
        public const string VIDEO_EASY = "movie_easy.mp4";
        public const string VIDEO_NORMAL = "movie_normal.mp4";
        public const string VIDEO_HARD = "movie_hard.mp4";
        public const string VIDEO_GEM = "movie_gem.mp4";
        public const string VIDEO_BUILTIN = "movie_builtin.mp4";

        // News list and its version file on the CDN: {0} CDN address, {1} channel number,
        // {2} time in ms (defeats caching).
        public const string PATH_URL_ASSET_NEWS = "{0}/news/{1}/news.json?t={2}";
        public const string PATH_URL_ASSET_NEWS_VER = "{0}/news/{1}/news.ver?t={2}";

        // Reward icon image on the CDN: {0} CDN address, {1} icon type, {2} icon.
        public const string PATH_URL_IMAGE_ICON = "{0}/images/icon/{1}_{2}.png";

        // The emblem list on the CDN: {0} CDN address.
        public const string PATH_URL_EMBLEM_LOADING = "{0}/emblem/emblem.csv";

        /// <summary>
        /// Base address of the CDN, the host of the server address file too.
        /// </summary>
        public static string CdnAddress
        {
            get { return "http://res.game.example"; }
        }

        /// <summary>
        /// Local copy of the news list: {0} channel number.
        /// </summary>
        public static string PATH_FILE_ASSET_NEWS
        {
            get { return Application.persistentDataPath + "/news/{0}/news.json"; }
        }

        /// <summary>
        /// Folder of the emblem images; a file name (code + ".i.bytes") is appended.
        /// </summary>
        public static string PATH_FOLDER_IMAGE_EMBLEM
        {
            get { return Application.persistentDataPath + "/emblem/"; }
        }

        /// <summary>
        /// The emblem list (CSV).
        /// </summary>
        public static string PATH_FILE_EMBLEM_LOADING
        {
            get { return Application.persistentDataPath + "/emblem/emblem.csv"; }
        }

        // Local cache files of downloaded images, by table code.
        public static string MakeDiamondStoreImageFilePath(short code) { return MakeImageFilePath("store/diamond", code); }
        public static string MakeHeadphoneStoreImageFilePath(short code) { return MakeImageFilePath("store/headphone", code); }
        public static string MakeSubscribeStoreImageFilePath(short code) { return MakeImageFilePath("store/subscribe", code); }
        public static string MakeSubscribeStoreSmallImageFilePath(short code) { return MakeImageFilePath("store/subscribe_small", code); }
        public static string MakeBeginnerStoreImageFilePath(short code) { return MakeImageFilePath("store/beginner", code); }
        public static string MakeBeginnerStoreSmallImageFilePath(short code) { return MakeImageFilePath("store/beginner_small", code); }
        public static string MakeRecommendStoreImageFilePath(short code) { return MakeImageFilePath("store/recommend", code); }
        public static string MakeRecommendStoreSmallImageFilePath(short code) { return MakeImageFilePath("store/recommend_small", code); }
        public static string MakePurchasePopupImageFilePath(short code) { return MakeImageFilePath("purchase_popup", code); }
        public static string MakeThemeSmallNameImageFilePath(short code) { return MakeImageFilePath("theme/name_small", code); }
        public static string MakeThemeLargeNameImageFilePath(short code) { return MakeImageFilePath("theme/name_large", code); }
        public static string MakeRhythmPointStoreImageFilePath(short code) { return MakeImageFilePath("store/rhythm_point", code); }
        public static string MakeCardStoreImageFilePath(short code) { return MakeImageFilePath("store/card", code); }
        public static string MakeCardInvenExpandStoreImageFilePath(short code) { return MakeImageFilePath("store/inven_expand", code); }
        public static string MakeCardInvenExpandStoreSmallImageFilePath(short code) { return MakeImageFilePath("store/inven_expand_small", code); }
        public static string MakeForceClearImageFilePath(short code) { return MakeImageFilePath("store/force_clear", code); }
        public static string MakeCardSmallImageFilePath(short code) { return MakeImageFilePath("card/small", code); }
        public static string MakeCardLargeImageFilePath(short code) { return MakeImageFilePath("card/large", code); }
        public static string MakeArtistProfileImageFilePath(short code) { return MakeImageFilePath("artist/profile", code); }
        public static string MakeArtistNameImageFilePath(short code) { return MakeImageFilePath("artist/name", code); }
        public static string MakeArtistSmallEmptyImageFilePath(short code) { return MakeImageFilePath("artist/empty_small", code); }
        public static string MakeArtistLargeEmptyImageFilePath(short code) { return MakeImageFilePath("artist/empty_large", code); }
        public static string MakeMusicAlbumImageFilePath(short code) { return MakeImageFilePath("music/album", code); }
        public static string MakeIconImageFilePath(short iconType, short icon) { return MakeImageFilePath("icon/" + iconType, icon); }

        private static string MakeImageFilePath(string folder, short code)
        {
            return string.Format("{0}/{1}/{2}.i.bytes", Application.persistentDataPath, folder, code);
        }

        /// <summary>
        /// The files that the tables queue for the asset download.
        /// </summary>
        private static readonly List<WWWFile.DownloadPath> DownloadQueue = new List<WWWFile.DownloadPath>();

        /// <summary>
        /// Queues a file for the asset download.
        /// </summary>
        public static void AddDownloadPath(WWWFile.DownloadPath path)
        {
            AddPathSafe(DownloadQueue, path);
        }

        /// <summary>
        /// Adds the path to the list unless it is null or empty.
        /// </summary>
        public static void AddPathSafe(List<WWWFile.DownloadPath> list, WWWFile.DownloadPath path)
        {
            if (path != null && !string.IsNullOrEmpty(path.Url))
            {
                list.Add(path);
            }
        }

        /// <summary>
        /// Empties the download queue; returns its files that the local cache lacks in their
        /// version, and in cached how many it has.
        /// </summary>
        public static List<WWWFile.DownloadPath> TakeDownloads(out int cached)
        {
            var list = DownloadQueue.FindAll(path => !WWWFile.FileExists(path.LocalPath, path.Query));
            cached = DownloadQueue.Count - list.Count;
            DownloadQueue.Clear();
            return list;
        }

        /// <summary>
        /// Downloads the files into the local cache; progress gets the share done after each file,
        /// done whether every file came.
        /// </summary>
        public static void Download(List<WWWFile.DownloadPath> list, Action<float> progress, Action<bool> done)
        {
            int count = 0;
            bool succeed = true;
            if (list.Count == 0)
            {
                done(true);
            }
            foreach (var path in list)
            {
                WWWFile.LoadFrom_DownloadPath(WWWFile.TYPE.NORMAL, path, WWWFile.ORDER.FALLLOW, ret =>
                {
                    succeed &= ret.Value.IsSucceed;
                    count++;
                    progress((float)count / list.Count);
                    if (count == list.Count)
                    {
                        done(succeed);
                    }
                });
            }
        }

        /// <summary>
        /// Downloads and loads the textures of the list, then calls done.
        /// </summary>
        public static void PreloadTexture(List<WWWFile.DownloadPath> list, Action done)
        {
            // A file that fails to come is shown blank; the caller goes on either way. A texture
            // with no file to download (null) has nothing to load.
            Download(list.FindAll(path => path != null), progress => { }, succeed => done());
        }
    }
}
