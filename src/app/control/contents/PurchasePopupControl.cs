/*
 * Loads the purchase-popup assets that match the current language and picks which popup a scene
 * should show. Open walks the storage linked list, keeps only the entries whose language equals
 * LocaleControl.LanguageCode, and queues each popup image for download. FindBySceneType compares
 * the confirm time saved in user prefs against the latest 06:00 boundary. A time recorded through
 * SetPurchasePopupConfirmTimeMs therefore hides that scene's popup until the next boundary passes.
 */
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.client.storage;

namespace com.quaretra.superstar.app.control.contents
{
/**
 * PurchasePopup 관리자클래스
 */
public class PurchasePopupControl {
    private const string CLASSNAME = "PurchasePopupControl";
    public PurchasePopupControl() {}

    public static bool IsOpened { get; private set; }
    public static System.Collections.Generic.Dictionary<short, Data> Map { get; private set; }
    
    public static void Open() {
        Close();
        IsOpened = true;

        // The capacity is the full storage count, even though entries in other languages are
        // skipped.
        Map = new System.Collections.Generic.Dictionary<short, Data>(Storage<short, com.quaretra.superstar.client.model.asset.PurchasePopupData>.Count);
        
        var _node = Storage<short, com.quaretra.superstar.client.model.asset.PurchasePopupData>.First;
        while (_node != null) {
            var _kv = _node.Value; _node = _node.Next;
            
            var language = (short)_kv.Value.language;
            if (language == LocaleControl.LanguageCode) {
                var _data = new Data(_kv.Value);
                Map.Add(_kv.Key, _data);
                AssetControl.AddDownloadPath(_data.PopupImageDownloadPath);
            }
        }
    }

    /// <summary>
    /// Returns null when the control is closed or the storage key is missing.
    /// </summary>
    public static Data Find(short code) {
        Data _data;
        if (IsOpened && Map.TryGetValue(code, out _data)) {
            return _data;
        } return null;
    }

    public static void Close() {
        if (IsOpened) {
            IsOpened = false;
            Map = null;
        }
    }

    public static void SetPurchasePopupConfirmTimeMs(UseSceneType type, long timeMs) {
        // The key is the prefix plus the scene's numeric value, so each scene keeps its own
        // confirm time.
        UserControl.Prefs.SetString("PurchasePopupConfirmTimeMs" + ((int)type), timeMs.ToString(), false);
    }

    private static long GetPurchasePopupConfirmTimeMs(UseSceneType type) {
        // Returns -1 when the scene was never confirmed, which puts it before every boundary.
        return long.Parse(UserControl.Prefs.GetString("PurchasePopupConfirmTimeMs" + ((int)type), "-1"));
    }
    
    public static Data FindBySceneType(UseSceneType type) {
        // The boundary is the most recent 06:00. Now 05:00 on day D gives 23:00 on D-1, then
        // midnight of D-1, then 06:00 on D-1. Now 07:00 on D gives 06:00 on D.
        var _lastPopupShowTime = GetPurchasePopupConfirmTimeMs(type).MsToDateTime();
        //~ 로컬 환경에 맞춰 팝업 출력시간 조정
        var _nextShowTime = TimeControl.CurrentTime.AddHours(-6).Date.AddHours(6);

        if (_nextShowTime > _lastPopupShowTime) {
            // Returns the first entry the dictionary yields for the scene; OrderIndex is not
            // consulted. Open must have run, since Map is read directly.
            foreach (Data data in Map.Values) {
                if (data.UseSceneType == type) {
                    return data;
                }
            }    
        } return null;
    }
    
    /// <summary>
    /// A read-only view over one PurchasePopupData. The enum properties cast the asset's raw
    /// numbers.
    /// </summary>
    public class Data {
        private com.quaretra.superstar.client.model.asset.PurchasePopupData Asset;
        public Data(com.quaretra.superstar.client.model.asset.PurchasePopupData asset) {
            Asset = asset;
        }

        public short Code {
            get { return Asset.code; }
        }
        
        public com.quaretra.superstar.client.model.type.Language Language {
            get { return Asset.language; }
        }

        public ButtonType ButtonType {
            get { return (ButtonType)Asset.type; }
        }

        public UseSceneType UseSceneType {
            get { return (UseSceneType)Asset.usescene; }
        }
        
        public ShopPopup.TYPE ShopType {
            get { return (ShopPopup.TYPE)Asset.refer; }
        }

        public short OrderIndex {
            get { return Asset.orderIndex; }
        }

        private WWWFile.DownloadPath PopupImageDownloadPath_;
        public WWWFile.DownloadPath PopupImageDownloadPath {
            get {
                // Built on first access and reused afterwards. It combines the asset URL, a local
                // file path derived from Code, and the URL's query text.
                if (PopupImageDownloadPath_ == null) {
                    var download = Asset.popupimgurl;
                    var file = AssetControl.MakePurchasePopupImageFilePath(Code);
                    PopupImageDownloadPath_ = new WWWFile.DownloadPath(download, file, UriQuery.ExtractQueryText(download));
                } return PopupImageDownloadPath_;
            }
        }
    }
    
    public enum ButtonType {
        BUY = 0,
        SHOP = 1
    }
    
    public enum UseSceneType
    {
        LOBBY = 0,
        GAMEOVER = 1,
        INVENTORY = 2,
        SHOP = 3,
    }
}
}
