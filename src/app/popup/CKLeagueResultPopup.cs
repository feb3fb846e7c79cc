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
    }
}
