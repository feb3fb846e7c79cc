using System.Linq;
using com.quaretra.superstar.app;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client.model.type;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tutorial of a new account: each step is taken where the player does what it names.
    /// </summary>
    [Collection("Game")]
    public class TutorialTests
    {
        /// <summary>
        /// A new player plays the sync song, then the first lobby takes that step and opens the
        /// star picker; the star and the gold taken from the mail are the next steps, and the
        /// tutorial mask shows.
        /// </summary>
        [Fact]
        public void NewAccountPlaysTheSyncSongThenPicksAStarAndTakesGold()
        {
            GameServer server = TestServer.Start();
            try
            {
                TestGame.StartToLobby();
                Assert.Equal(Define.MUSIC_AUTOSYNC, GameControl.SelectedMusicCode);
                UserAccount account = server.Accounts[server.Accounts.Keys.Max()];
                Assert.Equal(0, account.tutorialStep);
                Assert.True(Host.Tap("Popup_Select_Star/Stars/201"));
                Host.Settle(0.5f);
                Assert.Equal(201, account.profileImage);
                Assert.Equal(1, account.tutorialStep);
                Assert.True(GamePanels.Instance.tutorialMask.gameObject.activeSelf);

                Host.Tap("BtnMessage");
                Host.Settle(0.5f);
                Assert.True(Host.Tap("MessageList/1/BtnReceive"));
                Host.Settle(0.5f);
                // No gold popup in the tutorial: the mail list is shown again at once, without the gold.
                var screen = Host.Screen();
                Assert.DoesNotContain(screen, line => line.Contains("Popup_Reward"));
                Assert.Contains(screen, line => line.Contains("Popup_Message_List"));
                Assert.DoesNotContain(screen, line => line.EndsWith("Title: Starter gold"));
                Assert.Equal(19000, UserControl.RhythmPoint);
                Assert.Equal(2, account.tutorialStep);
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// From the gold step: the one normal pack is the tutorial's, equipped from its popup;
        /// a song cleared, then the ten normal packs end the tutorial with the attendance popup,
        /// on the server and in PlayerPrefs, with no rhythm point spent.
        /// </summary>
        [Fact]
        public void PacksEquipAndSongEndTheTutorial()
        {
            GameServer server = TestServer.Start();
            try
            {
                UserAccount account = TestGame.StartToLobbyAfterTutorial(server, a => a.tutorialStep = (short)TutorialStep.GET_GOLD);
                BuyNormalPack(0);
                Host.Tap("Popup_Card_Get/BtnEquip");
                Host.Settle(0.5f);
                Assert.Contains(Host.Screen(), line => line.EndsWith("Popup_Notice_1Btn/MessageBase/Message: Thank you for your purchase."));
                Host.Tap("Popup_Notice_1Btn/BtnOk");
                Host.Settle(0.5f);
                Assert.True(account.cards.Single().isEquip);
                Assert.Equal(4, account.tutorialStep);

                Assert.True(Host.Tap("Popup_Shop/BtnClose"));
                Host.Settle(0.5f);
                TestGame.PlaySong(53, Difficult.EASY, true);
                Host.Settle(1f);
                Assert.Equal(5, account.tutorialStep);
                Host.Tap("BtnMenu");
                Host.Settle(1f);

                int rhythmPoint = account.rhythmPoint;
                BuyNormalPack(1);
                Host.Tap("Popup_Card_Get/BtnOk");
                Host.Settle(1f);
                Assert.Contains(Host.Screen(), line => line.Contains("Popup_Attendance/TitleBase/TitleLabel"));
                Assert.Equal(6, account.tutorialStep);
                Assert.Equal(6, PlayerPrefs.GetInt("TUTORIAL_STEP", 0));
                Assert.Equal(11, account.cards.Count);
                Assert.Equal(rhythmPoint, account.rhythmPoint);
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        // Buys the normal pack of the shop's card packs at that place and opens it.
        static void BuyNormalPack(int item)
        {
            Host.Tap("BtnShop");
            Host.Settle(0.5f);
            Host.Tap("Menus/4");
            Host.Tap("Menus/4/ItemBase/Items/" + item);
            Host.Settle(0.5f);
            Host.Tap("Popup_Shop_Buy/BtnOk");
            Host.Settle(3f);
            Assert.True(Host.Tap("TouchPack"));
            Host.Settle(0.5f);
        }
    }
}
