/*
 * Wraps every SubscribeRewardData in storage in a Data object keyed by its storage code, reachable
 * through Find between Open and Close. Each Data builds its PackageItem once and picks its title
 * and lock text by whether the code is 0.
 */
using com.quaretra.superstar.client.storage;
using System.Collections.Generic;
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control.contents
{
public class SubscribeRewardControl {
    public static Dictionary<short, Data> Map { get; private set; }
    public static bool IsOpened { get; private set; }

    public static void Open() {
        Close();
        IsOpened = true;

        Map = new Dictionary<short, Data>(Storage<short, SubscribeRewardData>.Count);
        foreach(var _kv in Storage<short, SubscribeRewardData>.KeyValues) {
            Map.Add(_kv.Key, new Data(_kv.Value));
        }
    }


    /// <summary>
    /// Returns null when the control is closed or the code is unknown.
    /// </summary>
    public static Data Find(short code) {
        Data data;
        if(IsOpened && Map.TryGetValue(code, out data)) return data;
        else return null;
    }

    public static void Close() {
        if(IsOpened) {
            IsOpened = false;
            Map = null;
        }
    }

    public class Data {
        private SubscribeRewardData Raw;
        public Data(SubscribeRewardData raw) {
            Raw = raw;

            //~ PackageItem 생성 
            var item = new PackageItem(raw.iconType, raw.icon, raw.quantity);
            // An invalid PackageItem is discarded, so Item stays null and callers have to check
            // for that.
            if(item.IsValid) Item = item;

            SubscribeType = raw.type;
        }

        public PackageItem Item {
            get; private set;
        }

        public SubscribeType SubscribeType {
            get; private set;
        }

        public short Code {
            get { return Raw.code; }
        }

        public int TargetValue {
            get { return Raw.value; }
        }

        /// <summary>
        /// Code 0 gets the first locale string and every other code gets the second, so codes 1 and
        /// 5 share the same title.
        /// </summary>
        public string Title {
            get {
                if(Raw.code == 0) return LocaleControl.GetString(32013001);
                else              return LocaleControl.GetString(32013002);
            }
        }

        /// <summary>
        /// Uses the same split as Title: code 0 or any other code.
        /// </summary>
        public string LockText {
            get {
                if(Raw.code == 0) return LocaleControl.GetString(32015001);
                else              return LocaleControl.GetString(32015002);
            }
        }
    }
}
}
