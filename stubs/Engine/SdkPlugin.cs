// Stand-in for the channel SDK bridge (namespace sdkplugin): the device's edition comes from settings, environment
// variables read at each call: SDK_OPERATOR (the operator edition's type, e.g. EDITON_EGAME), SDK_CHANNEL (the
// channel id, digits, e.g. 001169) and SDK_SIM (the SIM's type, e.g. EDITON_CMGC). Unset, the device has no operator,
// no channel and no SIM. Nothing here takes a payment (PluginIAP.cs).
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

        // A setting of the device's edition; empty when unset.
        private static string Edition(string name)
        {
            return Environment.GetEnvironmentVariable(name) ?? "";
        }

        // The operator edition's type; empty on a device of no operator.
        public static string getOpType()
        {
            return Edition("SDK_OPERATOR");
        }

        // The bundle version.
        public static string getVersion()
        {
            return "1.0.0";
        }

        // The SIM's type; empty with no SIM.
        public static string getSIMType()
        {
            return Edition("SDK_SIM");
        }

        public static string getChannelId()
        {
            return Edition("SDK_CHANNEL");
        }

        // True: there is no SIM.
        public static bool getSMSIsNull()
        {
            return getSIMType() == "";
        }

        // An operator build, which offers no sharing.
        public static bool isOpe()
        {
            return getOpType() != "";
        }

        // No share app on this device: the share is logged and reported done.
        public static void ToShare(SHARE_TYPE type, SHARE_PAGE page, List<string> values)
        {
            UnityEngine.Debug.Log("share " + type + " " + page + " [" + string.Join(", ", values) + "]: done");
        }

        // This machine makes no phone call, SIM or not: the request is only logged.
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
            return PluginBridge.getChannelId();
        }

        // The channel's sign-in page, which is not drawn here: with a channel the player signs in (true); with none
        // nobody does, which the SDK reports as cancelled (false).
        public void login(Action<bool> onResult)
        {
            onResult(getChannelId() != "");
        }

        // What the channel's account system offers: this channel has a logout ("logout") and no account switch.
        public bool isSupportFunction(string functionName)
        {
            return getChannelId() != "" && functionName == "logout";
        }

        // The channel's own exit dialog, which is not drawn here: the player's answer is taken as yes, and onExit runs.
        public void exit(Action onExit)
        {
            UnityEngine.Debug.Log("channel " + getChannelId() + " exit dialog: yes");
            onExit();
        }

        // The operator's "more games" page, which opens outside the game: only logged here.
        public void getMoreGame()
        {
            UnityEngine.Debug.Log("operator " + PluginBridge.getOpType() + " more games page: opened");
        }

        // The channel's user centre, which opens outside the game: only logged here.
        public void enterPlatform()
        {
            UnityEngine.Debug.Log("channel " + getChannelId() + " user centre: opened");
        }
    }
}
