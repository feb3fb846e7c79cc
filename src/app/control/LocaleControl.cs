using System;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// Localized texts by locale id, read from the locale table.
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
        /// promotions.
        /// </summary>
        public static short LanguageCode { get; private set; }

        public static string GetString(int code)
        {
            throw new NotImplementedException();
        }

        public static string GetString(LOCALE_CODE code)
        {
            throw new NotImplementedException();
        }
    }
}
