using System;
using System.Collections.Generic;
using UnityEngine;
using com.quaretra.superstar.app.popup;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// Runs game links (ss://...) and opens web links (http, https).
    /// </summary>
    public static class UriExecuteControl
    {
        /// <summary>
        /// Outcome of OpenUri: the link was run, or it names nothing the game knows.
        /// </summary>
        public enum URI_RESULT
        {
            Ok,
            Unknown
        }

        /// <summary>
        /// The shop tab that ss://store opens for the type, the name of a store table.
        /// </summary>
        private static readonly Dictionary<string, ShopPopup.TYPE> StoreTypes = new Dictionary<string, ShopPopup.TYPE>
        {
            { "CardStoreData", ShopPopup.TYPE.CardPack },
            { "SubscribeStoreData", ShopPopup.TYPE.MonthlyFree },
        };

        /// <summary>
        /// ss://selectmusic opens the song selection, ss://store?type=... the shop on that tab;
        /// http and https pages open in the web view.
        /// </summary>
        public static void OpenUri(Uri uri, Action<URI_RESULT> callback)
        {
            var result = URI_RESULT.Unknown;
            ShopPopup.TYPE storeType;
            switch (uri.Scheme.ToLower())
            {
                case "ss":
                    if (uri.Host == "selectmusic")
                    {
                        SceneControl.OpenScene(SceneControl.SCENE_TYPE.SelectMusic);
                        result = URI_RESULT.Ok;
                    }
                    else if (uri.Host == "store" && StoreTypes.TryGetValue(UriQuery.ExtractKeyValues(uri.Query)["type"], out storeType))
                    {
                        var param = new ShopPopup.Params();
                        param.icon = LocaleControl.GetString(60101001);
                        param.title = LocaleControl.GetString(60102001);
                        param.type = storeType;
                        Popup.OpenByScene("Popup_Shop", param, null);
                        result = URI_RESULT.Ok;
                    }
                    break;

                case "http":
                case "https":
                    ViewControl.OpenWebBrowser(uri.AbsoluteUri);
                    result = URI_RESULT.Ok;
                    break;
            }
            if (result == URI_RESULT.Unknown)
            {
                Debug.LogWarningFormat("Unknown uri : {0}", uri.AbsoluteUri);
            }
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
