using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The news pages of the lobby, downloaded from the CDN: a list of pages
    /// [{"code", "link"}] and its version file; each page is the image of its code.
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

        // Image of a page on the CDN: {0} CDN address, {1} code.
        private const string PATH_URL_IMAGE_NEWS = "{0}/images/news/{1}.png";

        /// <summary>
        /// The list is asked for again at most this often.
        /// </summary>
        private static readonly TimeSpan UpdateTerm = TimeSpan.FromMinutes(10);

        /// <summary>
        /// When the list saved on the device was downloaded.
        /// </summary>
        private static DateTime LastUpdateTime
        {
            get { return long.Parse(PlayerPrefs.GetString("news_update_time", "0")).MsToDateTime(); }
            set { PlayerPrefs.SetString("news_update_time", value.DateTimeToUnixTimeMs().ToString()); }
        }

        /// <summary>
        /// The pages shown now, in order.
        /// </summary>
        public static List<Data> DisplayList { get; private set; } = new List<Data>();

        /// <summary>
        /// True when the news list should be downloaded again.
        /// </summary>
        public static bool CheckForUpdate(DateTime now)
        {
            return UpdateTerm <= now - LastUpdateTime;
        }

        /// <summary>
        /// Downloads the version file, then the news list unless its local copy has that version,
        /// then calls done; on a failure the local copy stays. versionSavePath, useIndicator and
        /// force are not used (the game passes false for both flags).
        /// </summary>
        public static void Update(string versionUrl, string versionSavePath, string url, string savePath, bool useIndicator, bool force, Action done)
        {
            WWWFile.LoadFrom_Location(WWWFile.TYPE.Text, WWWFile.Location.CreateNet(versionUrl), 0, WWWFile.ORDER.INFO, ver =>
            {
                if (!ver.Value.IsSucceed)
                {
                    done();
                    return;
                }
                WWWFile.DownloadPath list = new WWWFile.DownloadPath(url, savePath, ver.Value.Ascii.Trim(), false);
                WWWFile.LoadFrom_DownloadPath(WWWFile.TYPE.Text, list, WWWFile.ORDER.INFO, ret =>
                {
                    if (ret.Value.IsSucceed)
                    {
                        LastUpdateTime = TimeControl.CurrentTime;
                    }
                    done();
                });
            });
        }

        /// <summary>
        /// Takes the pages of the local news list; none while there is no list.
        /// </summary>
        public static void UpdateDisplayList()
        {
            DisplayList = new List<Data>();
            string path = string.Format(AssetControl.PATH_FILE_ASSET_NEWS, LoginControl.ChannelIdNumber);
            if (!File.Exists(path))
            {
                return;
            }
            // The images are of the list's version, so a new list loads them again.
            string version = File.ReadAllText(WWWFile.MakeVersionPath(path));
            foreach (JToken page in JArray.Parse(File.ReadAllText(path)))
            {
                short code = (short)page["code"];
                Data data = new Data();
                data.ImageDownloadPath = new WWWFile.DownloadPath(
                    string.Format(PATH_URL_IMAGE_NEWS, AssetControl.CdnAddress, code),
                    string.Format("{0}/news/image/{1}.i.bytes", Application.persistentDataPath, code),
                    version);
                data.Uri = new Uri((string)page["link"]);
                DisplayList.Add(data);
            }
        }

        /// <summary>
        /// Loads the images of the first count pages, then calls done.
        /// </summary>
        public static void PreloadNewsPage(int count, Action done)
        {
            List<WWWFile.DownloadPath> list = new List<WWWFile.DownloadPath>();
            for (int i = 0; i < count && i < DisplayList.Count; i++)
            {
                AssetControl.AddPathSafe(list, DisplayList[i].ImageDownloadPath);
            }
            AssetControl.PreloadTexture(list, done);
        }
    }
}
