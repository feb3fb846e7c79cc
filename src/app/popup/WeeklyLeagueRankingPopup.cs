/*
 * Fills the weekly league ranking popup from its Params. OnBuild shows the trophy, the class and
 * the two counts, then gives each row one ranking entry in order and hides the rows left over.
 */
using UnityEngine;
using com.quaretra.superstar.app.view;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Final ranking of the finished league week ("Popup_Weekly_League_Ranking"): the class, how
    /// many ranks go up and down, and the top rows, the promoted ones marked.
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

        public UITexture LeagueTrophy;
        public UILabel LeagueClassLabel;
        public UILabel PromoteLabel;
        public UILabel DegradeLabel;
        public RankingObject[] Rows;

        protected override void OnBuild()
        {
            // ParamBuffer must hold this class's Params; any other type makes the cast throw.
            Params p = (Params)ParamBuffer;
            LeagueTrophy.mainTexture = p.leagueTrophy;
            LeagueClassLabel.text = p.leagueClass;
            PromoteLabel.text = p.promote.ToString();
            DegradeLabel.text = p.degrade.ToString();
            for (int i = 0; i < Rows.Length; i++)
            {
                // With 5 rows and 3 entries, rows 3 and 4 are hidden; entries past Rows.Length are
                // never shown.
                Rows[i].gameObject.SetActive(i < p.rankingParams.Length);
                if (i < p.rankingParams.Length)
                {
                    // The first promote rows are marked. For example, a promote of 2 marks rows 0
                    // and 1.
                    Rows[i].Refresh(p.rankingParams[i], (i < p.promote) ? RankingObject.BOX_TYPE.Promote : RankingObject.BOX_TYPE.None);
                }
            }
        }
    }
}
