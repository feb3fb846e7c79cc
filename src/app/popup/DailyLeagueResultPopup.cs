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
            public int rank;
        }
    }
}
