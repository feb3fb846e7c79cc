namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// The level-up popup ("Popup_User_Levelup"): the old and the new level with their score and
    /// gold bonus percents.
    /// </summary>
    public class UserLevelupPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public string scoreHeader;
            public string rpHeader;
            public int level;
            public float levelScoreBonusPercent;
            public float levelGoldBonusPercent;
            public int nextLevel;
            public float nextLevelScoreBonusPercent;
            public float nextLevelGoldBonusPercent;
        }
    }
}
