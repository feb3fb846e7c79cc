/*
 * Loads every ThemeData from storage into a map keyed by theme code. While loading, it registers
 * each theme's small and large name images with AssetControl for download. Data exposes the
 * theme's localized name and builds each image's download path from the asset URL, a local file
 * path derived from the code, and the URL's query text. Both paths are created on first access and
 * reused, so the objects registered in Open are the same ones later callers receive.
 */
using System.Collections.Generic;
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.storage;

namespace com.quaretra.superstar.app.control.contents
{
/**
 * Theme 관리자클래스
 */
public class ThemeControl {
    private const string CLASSNAME = "ThemeControl";
    public ThemeControl() {}
    
    public static Dictionary<short, Data> Map { get; private set; }
    public static bool IsOpened { get; private set; }

    /// <summary>
    /// Close runs first, so reopening replaces Map instead of adding to it.
    /// </summary>
    public static void Open() {
        Close();
        IsOpened = true;

        Map = new Dictionary<short, Data>(Storage<short, ThemeData>.Count);
        foreach(var _kv in Storage<short, ThemeData>.KeyValues) {
            var data = new Data(_kv.Value);
            Map.Add(_kv.Key, data);

            AssetControl.AddDownloadPath(data.SmallNameImageDownloadPath);
            AssetControl.AddDownloadPath(data.LargeNameImageDownloadPath);
        }
    }
    
    /// <summary>
    /// Returns null when the control is closed or the code is unknown.
    /// </summary>
    public static Data Find(short code) {
        Data _data;
        if(IsOpened && Map.TryGetValue(code, out _data)) {
            return _data;
        } return null;
    }
    
    public static void Close() {
        if(IsOpened) {
            IsOpened = false;
            Map = null;
        }
    }
    
    public class Data {
        private ThemeData Asset;
        public Data(ThemeData asset) {
            Asset = asset;
        }

        public short Code {
            get { return Asset.code; }
        }

        /// <summary>
        /// Resolved through LocaleControl on every access and not cached.
        /// </summary>
        public string Name {
            get { return LocaleControl.GetString(Asset.localeName); }
        }
        
        private string SmallNameImageURL {
            get { return Asset.nameImageSmall; }
        }

        private string SmallNameImageFile {
            get { return AssetControl.MakeThemeSmallNameImageFilePath(Code); }
        }

        private string LargeNameImageURL {
            get { return Asset.nameImageLarge; }
        }

        private string LargeNameImageFile {
            get { return AssetControl.MakeThemeLargeNameImageFilePath(Code); }
        }

        private WWWFile.DownloadPath SmallNameImageDownloadPath_;
        private WWWFile.DownloadPath LargeNameImageDownloadPath_;

        /// <summary>
        /// Built once on first access. Open's registration call is normally what creates it.
        /// </summary>
        public WWWFile.DownloadPath SmallNameImageDownloadPath {
            get {
                if(SmallNameImageDownloadPath_ == null) {
                    SmallNameImageDownloadPath_ = new WWWFile.DownloadPath(SmallNameImageURL, SmallNameImageFile, UriQuery.ExtractQueryText(SmallNameImageURL));
                }
                return SmallNameImageDownloadPath_;
            }
        }
        
        public WWWFile.DownloadPath LargeNameImageDownloadPath {
            get {
                if(LargeNameImageDownloadPath_ == null) {
                    LargeNameImageDownloadPath_ = new WWWFile.DownloadPath(LargeNameImageURL, LargeNameImageFile, UriQuery.ExtractQueryText(LargeNameImageURL));
                } return LargeNameImageDownloadPath_;
            }
        }
        
    }
}
}
