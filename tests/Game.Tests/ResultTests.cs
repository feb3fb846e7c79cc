using System.Collections.Generic;
using System.Linq;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.client.model.type;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ResultTests
    {
        const string Result = "ResultScene/MainPanel/";
        const string Popups = "Game/MainUICamera/";

        /// <summary>
        /// First Light on Hard, every note on time (51,000, three stars): the result counts up the
        /// scores, the first play of the song is a new record, which the game keeps; Menu shows
        /// the passing of the seeded player of the week, then the lobby.
        /// </summary>
        [Fact]
        public void FirstClearIsANewRecordAndPassesARival()
        {
            GameServer server = TestServer.Start();
            try
            {
                TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
                TestGame.PlaySong(51, Difficult.HARD, true);
                Host.Settle(0.5f);
                var screen = Host.Screen();
                Assert.Contains(Result + "MusicObject/Music/MusicName: First Light", screen);
                Assert.DoesNotContain(Result + "ResultScore/ScoreBase/TotalScore: 51,000", screen);

                Host.Settle(5f);
                Assert.Contains(Popups + "Popup_New_Record/Score: 51,000", Host.Screen());
                Host.Tap("BtnOk");
                Host.Settle(0.5f);
                // The clear reward.
                Host.Tap("BtnOk");
                Host.Settle(0.5f);
                screen = Host.Screen();
                Assert.Contains(Result + "ResultScore/ScoreBase/TotalScore: 51,000", screen);
                Assert.Contains(Result + "ResultObjectList/3/Score: 17,000", screen);
                Assert.True(GameObject.Find(Result + "ResultScore/Stars/2"));
                Host.Tap("BtnNote");
                screen = Host.Screen();
                Assert.Contains(Result + "Note/NoteCounts/0/Count: 16", screen);
                // The two ends of the long notes are left out of the Goods.
                Assert.Contains(Result + "Note/NoteCounts/2/Count: 0", screen);

                Assert.Equal(51000, GameControl.GetRecord(51).score);
                Assert.Equal(3, GameControl.GetMusicStarCount(51, Difficult.HARD));

                // The lobby's offer shows again.
                UserControl.Prefs.SetString("PurchasePopupConfirmTimeMs0", "-1", false);
                Host.Tap("BtnMenu");
                Host.Settle(0.5f);
                Assert.Contains(Popups + "Popup_Ranking_Reversal/HighRanking/NickName: Player", Host.Screen());
                Host.Tap("BtnOk");
                Host.Settle(1f);
                Assert.Equal(SceneControl.SCENE_TYPE.Lobby, SceneControl.SceneId);
                // Nothing is left loading in the Lobby past its offer: back asks to quit.
                Assert.True(Host.Tap("Popup_PurchaseInduction/BtnClose"));
                Host.Settle(0.5f);
                Host.Back();
                Host.Settle(0.5f);
                Assert.Contains(Popups + "Popup_Exit/TitleBase/TitleLabel: Exit", Host.Screen());
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// A play that takes the player past the level's experience shows the level-up popup and
        /// the level's reward, as the server gives them.
        /// </summary>
        [Fact]
        public void EnoughExperienceLevelsUpWithItsReward()
        {
            GameServer server = TestServer.Start();
            try
            {
                TestGame.StartToLobbyAfterTutorial(server, a => { TestGame.SkipDailyPopups(); a.accrueExp = 99; });
                int diamond = UserControl.Diamond;
                TestGame.PlaySong(51, Difficult.HARD, true);
                Host.Settle(5f);
                Host.Tap("BtnOk");
                Host.Settle(0.5f);
                Host.Tap("BtnOk");
                Host.Settle(0.5f);
                var screen = Host.Screen();
                Assert.Contains(Popups + "Popup_User_Levelup/Level: 1", screen);
                Assert.Contains(Popups + "Popup_User_Levelup/NextLevel: 2", screen);
                Host.Tap("BtnOk");
                Host.Settle(0.5f);
                Assert.Contains(Popups + "Popup_Reward/Cash/CashText: +5", Host.Screen());
                Host.Tap("BtnOk");
                Host.Settle(0.5f);

                Assert.Contains(Popups + "GamePanels/User/LevelLabel: 2", Host.Screen());
                Assert.Equal(diamond + 5, UserControl.Diamond);
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// A stored record above the play's score: no new-record popup and the record stays; the
        /// player already first of the week passes nobody, so Next goes straight to the songs. The
        /// week's leader card, of a better play, stays the player's.
        /// </summary>
        [Fact]
        public void NoNewRecordBelowTheStoredOneAndNoPassingWithoutARise()
        {
            GameServer server = TestServer.Start();
            try
            {
                long week = LeagueCommand.Week(server.Now);
                TestGame.StartToLobbyAfterTutorial(server, a =>
                {
                    TestGame.SkipDailyPopups();
                    a.musicRecords.Add(new UserAccount.MusicRecord { musicCode = 51, score = 60000, grades = new[] { -1, -1, 8 } });
                    a.weekScores[week] = 60000;
                    a.weekBests[week] = new Dictionary<short, int> { { 51, 60000 } };
                    a.cards.Add(new UserAccount.Card { objectID = 1, code = 1201, level = 1 });
                    a.weekLeaderCards[week] = a.cards[0];
                });
                TestGame.PlaySong(51, Difficult.HARD, true);
                Host.Settle(5f);
                Assert.Null(Host.Find("Popup_New_Record/BtnOk"));
                Host.Tap("BtnOk");
                Host.Settle(0.5f);
                Assert.Equal(60000, GameControl.GetRecord(51).score);

                Host.Tap("BtnNext");
                Host.Settle(1f);
                Assert.Equal(SceneControl.SCENE_TYPE.SelectMusic, SceneControl.SceneId);
                Host.Back();
                Host.Settle(1f);
                Host.Tap("WeeklyRank/WorldRankingObjects/5");
                Host.Settle(0.5f);
                Assert.Contains(Popups + "Popup_Info/LeaderCardName: Nova", Host.Screen());
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
