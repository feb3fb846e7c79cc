using System.Linq;
using com.quaretra.superstar.app;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.scene;
using com.quaretra.superstar.app.view.main;
using com.quaretra.superstar.client.model.type;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class PlayTests
    {
        const string GameOver = "IngameScene/PopupPanel/PopupGameOver/";

        /// <summary>
        /// A song not touched fails: the game-over popup offers the lobby and the song list; the
        /// second fail of the stage offers the force clear in place of the lobby.
        /// </summary>
        [Fact]
        public void NoTapsFailsWithTheGameOverPopup()
        {
            GameServer server = TestServer.Start();
            try
            {
                TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
                TestGame.PlaySong(53, Difficult.EASY, false);
                var screen = Host.Screen();
                Assert.Equal(SceneControl.SCENE_TYPE.Ingame, SceneControl.SceneId);
                Assert.Contains("[" + GameOver + "btn_gameover_lobby]", screen);
                Assert.Contains("[" + GameOver + "btn_gameover_selectmusic]", screen);
                Assert.DoesNotContain("[" + GameOver + "btn_gameover_clear]", screen);

                Host.Tap("btn_gameover_selectmusic");
                Host.Settle(1f);
                Assert.Equal(SceneControl.SCENE_TYPE.SelectMusic, SceneControl.SceneId);
                Host.Tap("BtnBack");
                Host.Settle(0.5f);
                TestGame.PlaySong(53, Difficult.EASY, false);
                screen = Host.Screen();
                Assert.Contains("[" + GameOver + "btn_gameover_clear]", screen);
                Assert.DoesNotContain("[" + GameOver + "btn_gameover_lobby]", screen);
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// The back key pauses the song (no note passes by while paused) and resumes it; the app
        /// sent to the background pauses it too, until Resume; Leave in the pause popup goes back
        /// to the lobby.
        /// </summary>
        [Fact]
        public void PauseResumeAndLeaveReturnToTheLobby()
        {
            GameServer server = TestServer.Start();
            try
            {
                TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
                var view = TestGame.StartSong(51, Difficult.EASY);
                Host.Back();
                Host.Wait(3f);
                Assert.Contains("[IngameScene/PopupPanel/PopupPause/BtnLeave]", Host.Screen());
                Assert.Equal(0, view.JudgementCount.Sum());

                Host.Back();
                Host.Wait(1.5f);
                Assert.Equal(1, view.JudgementCount[0]);

                Host.Pause(true);
                Host.Pause(false);
                Host.Wait(3f);
                Assert.Contains("[IngameScene/PopupPanel/PopupPause/BtnResume]", Host.Screen());
                Assert.Equal(1, view.JudgementCount.Sum());
                Host.Tap("BtnResume");
                Host.Wait(0.5f);
                Assert.Equal(2, view.JudgementCount[0]);
                Host.Tap("BtnPause");
                Host.Tap("BtnLeave");
                Host.Settle(2f);
                Assert.Equal(SceneControl.SCENE_TYPE.Lobby, SceneControl.SceneId);
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// The profile's touch sync plays the sync song; taps 2 frames late set the calibration
        /// to that lateness, and the play goes back to the lobby.
        /// </summary>
        [Fact]
        public void SyncPlaySetsTheCalibrationFromTheTaps()
        {
            GameServer server = TestServer.Start();
            try
            {
                TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
                Host.Tap("BtnProfile");
                Host.Settle(0.5f);
                Host.Tap("BtnTouchSync");
                TestGame.WaitForPlay();
                var view = (IngameView)SceneControl.SceneInstance.MainViewComponent;
                Assert.Equal(Define.MUSIC_AUTOSYNC, GameControl.SelectedMusicCode);
                float now = 0f;
                foreach (var note in IngameLoadingScene.Datas.Chart.notes)
                {
                    Host.Wait(note.time + 2 / 30f - now);
                    now = note.time + 2 / 30f;
                    Host.Tap(view.Lanes[note.lane]);
                }
                Host.Settle(3f);
                Assert.Equal(SceneControl.SCENE_TYPE.Lobby, SceneControl.SceneId);
                Assert.Equal(2 / 30f, Setting.Calibration, 3);
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// The slowest music sync (4) delays the chart by a fifth of a second: a tap that late is
        /// on time, where with the default sync (0) it is not.
        /// </summary>
        [Fact]
        public void NoteSyncDelaysTheChart()
        {
            GameServer server = TestServer.Start();
            try
            {
                TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
                Setting.NoteSync = 4;
                var view = TestGame.StartSong(51, Difficult.NORMAL);
                var notes = IngameLoadingScene.Datas.Chart.notes;
                Host.Wait(notes[0].time + 0.2f);
                Host.Tap(view.Lanes[notes[0].lane]);
                Assert.Equal(new[] { 0, 0, 0, 1 }, view.JudgementCount);

                Setting.NoteSync = 0;
                Host.Wait(notes[1].time - notes[0].time);
                Host.Tap(view.Lanes[notes[1].lane]);
                Host.Wait(0.1f);
                Assert.Equal(1, view.JudgementCount[3]);
                Assert.Equal(2, view.JudgementCount.Sum());
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// The judgement windows, on each side of each boundary: a tap within 0.05 s of its note
        /// is S-Perfect, within 0.1 s Perfect, within 0.2 s Good; farther it is not judged and the
        /// note is missed. The calibration moves the taps off the notes.
        /// </summary>
        [Fact]
        public void JudgementWindows()
        {
            GameServer server = TestServer.Start();
            try
            {
                TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
                var view = TestGame.StartSong(51, Difficult.NORMAL);
                var notes = IngameLoadingScene.Datas.Chart.notes;
                float[] lateness = { 0.049f, 0.051f, 0.099f, 0.101f, 0.199f, 0.201f };
                float now = 0f;
                for (int i = 0; i < lateness.Length; i++)
                {
                    Setting.Calibration = -lateness[i];
                    Host.Wait(notes[i].time - now);
                    now = notes[i].time;
                    Host.Tap(view.Lanes[notes[i].lane]);
                }
                // The last tapped note passes; the next, not tapped, does not yet.
                Host.Wait(0.1f);
                // Miss, Good, Perfect, S-Perfect.
                Assert.Equal(new[] { 1, 2, 2, 1 }, view.JudgementCount);
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
