using UnityEngine;
using Newtonsoft.Json;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view.ingame;
using com.quaretra.superstar.app.view.main;

namespace com.quaretra.superstar.app.scene
{
    /// <summary>
    /// Loads what a play needs into Datas, then opens the Ingame scene, whose view reads Datas.
    /// </summary>
    public class IngameLoadingScene : Scene
    {
        public static IngameLoadingDatas Datas = new IngameLoadingDatas();

        /// <summary>
        /// Loads the chart, the sound and the gems of the selected song at the selected difficulty;
        /// the sync play plays the song made for it.
        /// </summary>
        protected override void OnOpen()
        {
            ((IngameLoadingView)MainViewComponent).TipLabel.text = ViewControl.GetLoadingTip();

            if (IngameView.IsSyncMode)
            {
                GameControl.SelectedMusicCode = Define.MUSIC_AUTOSYNC;
            }
            // The notice socket rests during play; IngameScene.OnClose connects it again.
            NotificationControl.Disconnect();

            TextAsset chart = Resources.Load<TextAsset>(string.Format("Charts/{0}_{1}", GameControl.SelectedMusicCode, (int)GameControl.SelectedDifficult));
            Datas.Chart = JsonConvert.DeserializeObject<IngameChart>(chart.text);
            Datas.Sound = new MiniAudioCS();
            Datas.LoadedGemData = new IngameLoadingGemData();
            Datas.LoadedGemData.Items = Datas.Chart.gems;

            SetStateOpenScene(SceneControl.SCENE_TYPE.Ingame);
        }
    }
}
