using UnityEngine;
using com.quaretra.superstar.app.view;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Final ranking of the finished league week ("Popup_Weekly_League_Ranking").
    /// </summary>
    public class WeeklyLeagueRankingPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public Texture2D leagueTrophy;
            public string leagueClass;
            public int promote;
            public int degrade;
            public RankingObject.Params[] rankingParams;
        }
    }
}
