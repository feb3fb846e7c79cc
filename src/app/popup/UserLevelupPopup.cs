/*
 * Shows a level-up by copying the Params in ParamBuffer into the labels in OnBuild: the levels as
 * numbers, the headers as given, and the four bonus percents through ToPercent, with the gold
 * percents going to the Rp labels.
 */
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

        public UILabel Level;
        public UILabel NextLevel;
        public UILabel ScoreHeader;
        public UILabel RpHeader;
        public UILabel ScoreBonus;
        public UILabel NextScoreBonus;
        public UILabel RpBonus;
        public UILabel NextRpBonus;

        protected override void OnBuild()
        {
            // The opener must have put this class's Params in ParamBuffer; another type makes the
            // cast throw, and a null fails at the first field read.
            var p = (Params)ParamBuffer;
            Level.text = p.level.ToString();
            NextLevel.text = p.nextLevel.ToString();
            ScoreHeader.text = p.scoreHeader;
            RpHeader.text = p.rpHeader;
            ScoreBonus.text = ToPercent(p.levelScoreBonusPercent);
            NextScoreBonus.text = ToPercent(p.nextLevelScoreBonusPercent);
            RpBonus.text = ToPercent(p.levelGoldBonusPercent);
            NextRpBonus.text = ToPercent(p.nextLevelGoldBonusPercent);
        }

        private static string ToPercent(float percent)
        {
            // The "0.#" format keeps at most one decimal and drops a zero one: 12.5 gives "12.5%",
            // 12 gives "12%" and 12.34 gives "12.3%". The decimal separator follows the current
            // culture.
            return percent.ToString("0.#") + "%";
        }
    }
}
