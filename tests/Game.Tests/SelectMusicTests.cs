/*
 * Goes from the lobby's Next into the song list. It checks that a chosen song and difficulty show
 * the record seeded on the server account, and that Next enters the game on that song. A locked
 * song shows Unlock and refuses Next. Unlocking it on the server only shows once the player leaves
 * for the lobby and opens the list again.
 */
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.client.model.type;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class SelectMusicTests
    {
        const string Front = "SelectMusicScene/Base/FrontPanel/";

        /// <summary>
        /// From the lobby's Next: another song and difficulty show their record and stars, and
        /// Next starts that song.
        /// </summary>
        [Fact]
        public void ChosenSongAndDifficultyShowTheirRecordAndStart()
        {
            GameServer server = TestServer.Start();
            try
            {
                TestGame.StartToLobbyAfterTutorial(server, a =>
                {
                    TestGame.SkipDailyPopups();
                    a.nickname = "Mira";
                    // Neon Run: two stars on Hard (grade HARD_TWO_STAR).
                    a.musicRecords.Add(new UserAccount.MusicRecord { musicCode = 53, score = 123456, grades = new[] { -1, -1, 7 } });
                });
                Host.Tap("BtnNext");
                // Read before the scene settles: on the way in no song is chosen yet.
                Assert.Equal(-1, GameControl.SelectedMusicCode);
                Host.Settle(0.5f);
                Assert.Equal(SceneControl.SCENE_TYPE.SelectMusic, SceneControl.SceneId);

                // Slot 8 and difficulty 2 pick the seeded song on Hard, as the asserts after Next
                // confirm by name and difficulty.
                Host.Tap("Slots/8");
                Host.Tap("Difficult/2");
                Host.Settle(0.5f);
                var screen = Host.Screen();
                Assert.Contains(Front + "MusicRecord/ScoreLabel: 123,456", screen);
                // The grade 7 at index 2 of the record shows as two of three Hard stars; the
                // ranker name is the nickname seeded above.
                Assert.Contains(Front + "MusicRecord/StarLabels/Hard: ★★☆", screen);
                Assert.Contains(Front + "MusicRecord/RankerNameLabel: Mira", screen);
                Assert.Contains(Front + "StarTotal/Label: 2 / 12", screen);

                Host.Tap("BtnNext");
                Host.Settle(0.5f);
                Assert.Equal(SceneControl.SCENE_TYPE.Ingame, SceneControl.SceneId);
                Assert.Equal("Neon Run", GameControl.SelectedMusic.MusicName);
                Assert.Equal(Difficult.HARD, GameControl.SelectedDifficult);
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// A locked song offers Unlock and no start; once the server has it unlocked, the list
        /// taken on entering the scene lets it start.
        /// </summary>
        [Fact]
        public void LockedSongStartsOnlyOnceUnlocked()
        {
            GameServer server = TestServer.Start();
            try
            {
                UserAccount account = TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
                Host.Tap("BtnNext");
                Host.Settle(0.5f);
                Host.Tap("Slots/9");
                Host.Settle(0.5f);
                Assert.Contains("[" + Front + "BtnUnlock]", Host.Screen());
                // The tap finds no Next to press on a locked slot, so Host.Tap reports false and
                // the scene stays.
                Assert.False(Host.Tap("BtnNext"));

                // Changes only the server account; the open list keeps the song locked until the
                // scene is left and entered again.
                account.unlockedMusics.Add(54);
                Host.Tap("BtnBack");
                Host.Settle(2f);
                Assert.Equal(SceneControl.SCENE_TYPE.Lobby, SceneControl.SceneId);
                Host.Tap("BtnNext");
                Host.Settle(0.5f);
                Host.Tap("Slots/9");
                // Slot 9 now shows no Unlock, so the following Next starts song 54, the code added
                // to the server's list.
                Assert.DoesNotContain("[" + Front + "BtnUnlock]", Host.Screen());
                Host.Tap("BtnNext");
                Host.Settle(0.5f);
                Assert.Equal(SceneControl.SCENE_TYPE.Ingame, SceneControl.SceneId);
                Assert.Equal(54, GameControl.SelectedMusicCode);
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
