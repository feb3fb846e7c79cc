// Stand-in for the channel SDK bridge (namespace sdkplugin): a device with no SIM, no operator and no channel.
using System;
using System.Collections.Generic;

namespace sdkplugin
{
    public static class PluginBridge
    {
        public enum SHARE_TYPE
        {
            Chat,
            Moment,
            Wechat,
            PTSHARE_WECHAT,
            PTSHARE_FRIENDS,
        }

        public enum SHARE_PAGE
        {
            START_CARD,
            NEW_SCORE,
            Reversal,
        }

        public const string EDITON_EGAME = "EDITON_EGAME";

        // No operator edition.
        public static string getOpType()
        {
            return "";
        }

        // The bundle version.
        public static string getVersion()
        {
            return "1.0.0";
        }

        // No SIM, so no SIM type.
        public static string getSIMType()
        {
            return "";
        }

        public static string getChannelId()
        {
            return "";
        }

        // True: there is no SIM.
        public static bool getSMSIsNull()
        {
            return true;
        }

        // Not an operator build, so sharing is offered.
        public static bool isOpe()
        {
            return false;
        }

        // No share app on this device: the share is logged and reported done.
        public static void ToShare(SHARE_TYPE type, SHARE_PAGE page, List<string> values)
        {
            UnityEngine.Debug.Log("share " + type + " " + page + " [" + string.Join(", ", values) + "]: done");
        }

        // A device with no SIM makes no phone call: the request is only logged.
        public static void callPhone(string number)
        {
            UnityEngine.Debug.Log("callPhone " + number + ": no phone call on this device");
        }
    }

    public class PluginUser
    {
        private static PluginUser instance;

        public static PluginUser getInstance()
        {
            if (instance == null)
            {
                instance = new PluginUser();
            }
            return instance;
        }

        public string getChannelId()
        {
            return "";
        }

        // The channel's sign-in page; with no channel on this device nobody signs in, which the SDK
        // reports as cancelled (false).
        public void login(Action<bool> onResult)
        {
            onResult(false);
        }

        // The operator's "more games" page; no operator on this device, so nothing opens.
        public void getMoreGame()
        {
        }

        // The channel's user centre; with no channel there is none to enter.
        public void enterPlatform()
        {
        }
    }
}
