using System;
using com.quaretra.superstar.app.view.ingame;

namespace com.quaretra.superstar.app.scene
{
    /// <summary>
    /// Loads what a play needs into Datas, then opens the Ingame scene, whose view reads Datas.
    /// </summary>
    public class IngameLoadingScene : Scene
    {
        public static IngameLoadingDatas Datas = new IngameLoadingDatas();

        protected override void OnOpen()
        {
            throw new NotImplementedException();
        }
    }
}
