using System;

namespace com.quaretra.superstar.app.scene
{
    /// <summary>
    /// Drives TitleView: terms, login, downloads and table loads, then the Lobby.
    /// </summary>
    public class TitleScene : Scene
    {
        protected override void OnOpen()
        {
            throw new NotImplementedException();
        }
    }
}
