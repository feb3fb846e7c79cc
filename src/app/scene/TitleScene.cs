using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.view.main;

namespace com.quaretra.superstar.app.scene
{
    /// <summary>
    /// Drives TitleView: terms, login, downloads and table loads, then the Lobby.
    /// </summary>
    public class TitleScene : Scene
    {
        public enum STATE
        {
            Intro,
        }

        private TitleView MainView;

        protected override void OnOpen()
        {
            MainView = MainViewComponent as TitleView;

            SetStateIntro();
        }

        private void SetStateIntro()
        {
            SetState(STATE.Intro);
            {
                // The emblems are not loaded yet at this point.
                MainView.ShowTitleIntro(false);
                MainView.ShowVersion(VersionControl.VersionStringDevelopment);
            }
        }

        protected override void OnBack()
        {
            ViewControl.OpenExitPopup();
        }
    }
}
