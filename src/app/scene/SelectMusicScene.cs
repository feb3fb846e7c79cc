using System;

namespace com.quaretra.superstar.app.scene
{
    /// <summary>
    /// Drives SelectMusicView: choosing a song and its difficulty before IngameLoading.
    /// </summary>
    public class SelectMusicScene : Scene
    {
        protected override void OnOpen()
        {
            throw new NotImplementedException();
        }
    }
}
