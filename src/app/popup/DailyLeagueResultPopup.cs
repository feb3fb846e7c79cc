/*
 * Fills the league result popup from its Params when OnBuild runs: the profile's face and mark,
 * the nickname, and the rank as a plain number.
 */
using com.quaretra.superstar.app.view;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// The player's place in the finished daily league ("Popup_Daily_League_Result").
    /// </summary>
    public class DailyLeagueResultPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public TexturePath profilePath;
            public bool isMark;
            public string nickname;
            // One-based rank.
            public int rank;
        }

        public Profile Profile;
        public UILabel NicknameLabel;
        public UILabel RankLabel;

        protected override void OnBuild()
        {
            Params p = (Params)ParamBuffer;
            Profile.UpdateFace(p.profilePath);
            Profile.UpdateMark(p.isMark);
            NicknameLabel.text = p.nickname;
            // The rank is shown as the number it is given, so rank 1 reads "1" with no place
            // suffix added.
            RankLabel.text = p.rank.ToString();
        }
    }
}
