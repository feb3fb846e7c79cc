/*
 * Tutorial steps are numbered 0 to 6 in order, with None set to -1.
 */
namespace com.quaretra.superstar.client.model.type
{
    public enum TutorialStep
    {
        None = -1,
        AUTOSYNC_PLAY,
        PROFILE_SETTING,
        GET_GOLD,
        ONE_BOA_NORMAL_CARD_PACK_1,
        BOA_CARD_EQUIP,
        BOA_ONLY_ONE_COMPLETE_1,
        CARD_NORMAL_PACK_10,
        /// <summary>
        /// These aliases share values 0 and 1, so converting those values to text may give either
        /// name.
        /// </summary>
        NoSelectedStar = AUTOSYNC_PLAY,
        LOBBY = PROFILE_SETTING,
    }
}
