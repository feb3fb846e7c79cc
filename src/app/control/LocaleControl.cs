using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// Localized texts by locale id, read from the locale table (Data/locale: a JSON object of
    /// id, or LOCALE_CODE name, to text) on first use.
    /// </summary>
    public static class LocaleControl
    {
        /// <summary>
        /// Named texts of the result screen and its popups.
        /// </summary>
        public enum LOCALE_CODE
        {
            BTN_MENU,
            BTN_NEXT,
            SYSTEM_MEDAL_NAME_EMPTY,
            NEW_RECORD_ICON,
            NEW_RECORD_TITLE,
            NEW_RECORD_TITLE_WORLD,
            NEW_RECORD_BTN_OK,
            RANKING_LEADER_CARD_ICON,
            RANKING_LEADER_CARD_TITLE,
            RANKING_LEADER_CARD_OK,
            RESULT_REWARD_TOTAL_TITLE,
            RESULT_REWARD_TOTAL_MESSAGE,
            RESULT_REWARD_TOTAL_OK,
            SYSTEM_REWARD_GEM_TITLE,
            SYSTEM_REWARD_GEM_MESSAGE,
            SYSTEM_REWARD_GEM_OK,
            USER_LEVELUP_ICON,
            USER_LEVELUP_TITLE,
            USER_LEVELUP_OK,
            USER_LEVELUP_SCORE_HEADER,
            USER_LEVELUP_RP_HEADER,
            RANKING_SCORE_EMPTY,
            RANKING_REVERSAL_ICON,
            RANKING_REVERSAL_TITLE,
            RANKING_REVERSAL_OK,
            RESULT_SCORE_LIST_CLEAR,
            RESULT_SCORE_LIST_COMBO,
            RESULT_SCORE_LIST_SCORE,
            RESULT_SCORE_LIST_SPERFECT,
            RESULT_SCORE_LIST_PERFECT,
            RESULT_SCORE_LIST_GOOD,
            RESULT_SCORE_LIST_MISS,
            RESULT_SCORE_LIST_NOMISS,
        }

        /// <summary>
        /// Language of the loaded table, compared with the language codes of notices and
        /// promotions: the build language, the one table there is.
        /// </summary>
        public static short LanguageCode
        {
            get { return (short)VersionControl.BuildLanguage; }
        }

        private static Dictionary<string, string> table;

        public static string GetString(int code)
        {
            return Get(code.ToString());
        }

        public static string GetString(LOCALE_CODE code)
        {
            return Get(code.ToString());
        }

        /// <summary>
        /// A missing id is logged and shown as "#id".
        /// </summary>
        private static string Get(string id)
        {
            if (table == null)
            {
                TextAsset asset = Resources.Load<TextAsset>("Data/locale");
                table = (asset != null) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text) : new Dictionary<string, string>();
            }

            string text;
            if (table.TryGetValue(id, out text))
            {
                return text;
            }
            Debug.LogWarning("LocaleControl: no text for " + id);
            return "#" + id;
        }
    }
}
