/*
 * Shows the end-of-week league class change. The player's face, mark, nickname, rank, current
 * trophy and current class text are filled. Then exactly one of the promote and degrade bases is
 * shown, chosen by State, with its own trophy and text. Any state other than PROMOTE is handled as
 * a demotion.
 */
using UnityEngine;
using com.quaretra.superstar.app.view;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// League class change at the end of the week ("CKPopupLeagueResult"): promotion or demotion.
    /// </summary>
    public class CKLeagueResultPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public enum STATE
            {
                PROMOTE,
                DEGRADE
            }

            public STATE State;
            /// <summary>
            /// Handed to Profile.UpdateFace for the player's face, unlike the trophy fields below,
            /// which hold textures set directly as mainTexture.
            /// </summary>
            public TexturePath profilePath;
            public bool isMark;
            public string nickname;
            // One-based rank.
            public int rank;
            public Texture2D currentPath;
            public string currentText;
            public Texture2D promotePath;
            public string promoteText;
            public Texture2D degradePath;
            public string degradeText;
        }

        public Profile Profile;
        public UILabel NicknameLabel;
        public UILabel RankLabel;
        public UITexture CurrentTrophy;
        public UILabel CurrentLabel;
        // The new class, shown on the base of the state.
        public GameObject PromoteBase;
        public UITexture PromoteTrophy;
        public UILabel PromoteLabel;
        public GameObject DegradeBase;
        public UITexture DegradeTrophy;
        public UILabel DegradeLabel;

        protected override void OnBuild()
        {
            Params p = (Params)ParamBuffer;
            Profile.UpdateFace(p.profilePath);
            Profile.UpdateMark(p.isMark);
            NicknameLabel.text = p.nickname;
            // Shown as the plain number, so a rank of 3 shows as "3".
            RankLabel.text = p.rank.ToString();
            CurrentTrophy.mainTexture = p.currentPath;
            CurrentLabel.text = p.currentText;

            // Both bases are set on every build, so exactly one is active. The trophy and text of
            // the side not shown are left unused.
            bool isPromote = (p.State == Params.STATE.PROMOTE);
            PromoteBase.SetActive(isPromote);
            DegradeBase.SetActive(!isPromote);
            if (isPromote)
            {
                PromoteTrophy.mainTexture = p.promotePath;
                PromoteLabel.text = p.promoteText;
            }
            else
            {
                DegradeTrophy.mainTexture = p.degradePath;
                DegradeLabel.text = p.degradeText;
            }
        }
    }
}
