/*
 * Opens the lobby for the first time in a day with the attendance and the lobby offer already
 * marked as seen in the device's preferences, so the daily mission popup is what shows. Progress
 * is set on the server account through Missions.Count in the setup callback, or by buying a card
 * pack in the shop, and rows are tapped in the mission popup. A cleared row pays its reward; a row
 * still in progress opens the screen its link names; a locked subscriber row opens the
 * subscription shop. Moving the server clock a day on, or zeroing a mission's value on the server
 * after the lobby loads, makes the claim fail, and each case's popup is checked.
 */
using System.Linq;
using System.Text.RegularExpressions;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.popup;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The daily missions: the first lobby of the day shows them after the attendance. Plays come
    /// later, so progress comes from the server's count (Missions.Count) and a card pack bought.
    /// </summary>
    [Collection("Game")]
    public class MissionTests
    {
        /// <summary>
        /// The optional setup runs after the preference writes, in the same callback before the
        /// lobby loads.
        /// </summary>
        static Server.UserAccount OpenMissions(GameServer server, System.Action<Server.UserAccount> setup = null)
        {
            var account = TestGame.StartToLobbyAfterTutorial(server, a =>
            {
                // This device has seen today's attendance, which comes first, and the lobby offer
                // that follows.
                UserControl.Prefs.SetString("attendance_time", TimeControl.CurrentTimeMs.ToString(), false);
                UserControl.Prefs.SetString("PurchasePopupConfirmTimeMs0", TimeControl.CurrentTimeMs.ToString(), false);
                UserControl.Prefs.SetInt("attendance_today", 1, true);
                setup?.Invoke(a);
            });
            // A second of settling lets the mission popup open after the lobby.
            Host.Settle(1f);
            return account;
        }

        static bool OnScreen(string line)
        {
            return Host.Screen().Any(l => l.EndsWith(line));
        }

        [Fact]
        public void FirstLobbyOfTheDayShowsProgressAndAClearedMissionGivesItsReward()
        {
            var server = TestServer.Start();
            OpenMissions(server, a =>
            {
                // Three clears meets the three-song mission; 120,000 is short of the score
                // mission's 300,000.
                Missions.Count(a, Missions.Type.MUSIC_CLEAR, 3);
                Missions.Count(a, Missions.Type.TAKE_SCORE, 120000);
            });
            // The time left in the day moves with the clock, so only its shape is matched.
            Assert.Contains(Host.Screen(), l => Regex.IsMatch(l, @"Popup_Daily_Mission/RemainingTime: 00:\d\d:\d\d:\d\d$"));
            // The colour codes wrap the current count; white here for a count still short of its
            // target.
            Assert.True(OnScreen("ObjectsContainer/3/ContentSpriteColor/CountLabel: [FFFFFF]120,000[5A5A5A] /300,000"));
            int rhythmPoint = UserControl.RhythmPoint;

            // Row 0 is the three-song mission, now cleared, so the tap claims its reward.
            Assert.True(Host.Tap("ObjectsContainer/0"));
            Host.Settle(1f);
            Assert.True(Host.Tap("Popup_Reward/BtnOk"));
            Host.Settle(1f);

            // The three-song mission pays 300 rhythm points.
            Assert.Equal(rhythmPoint + 300, UserControl.RhythmPoint);
            Assert.True(OnScreen("ObjectsContainer/0/ContentSpriteColor/CountLabel: [5A5A5A]3[5A5A5A] /3"));
            // After the claim the row is no longer found by name, though its count stays shown.
            Assert.Null(Host.Find("ObjectsContainer/0"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void AMissionOfADayGoneByGivesNoReward()
        {
            var server = TestServer.Start();
            OpenMissions(server, a => Missions.Count(a, Missions.Type.MUSIC_CLEAR, 3));
            int rhythmPoint = UserControl.RhythmPoint;
            // The server's day moves on while the client still shows yesterday's missions.
            server.ClockOffset = System.TimeSpan.FromDays(1);

            Assert.True(Host.Tap("ObjectsContainer/0"));
            Host.Settle(1f);

            // The server refuses the old day's mission and the client shows the locale's notice
            // for it.
            Assert.True(OnScreen("Popup_Notice_1Btn/MessageBase/Message: " + LocaleControl.GetString(32023002)));
            Assert.Equal(rhythmPoint, UserControl.RhythmPoint);
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void AClaimTheServerRefusesShowsTheFailurePopup()
        {
            var server = TestServer.Start();
            var account = OpenMissions(server, a => Missions.Count(a, Missions.Type.MUSIC_CLEAR, 3));
            // The server no longer counts it as cleared: not claimable (-8012), no code of its own.
            account.missions.Single(m => m.type == Missions.Type.MUSIC_CLEAR).value = 0;

            Assert.True(Host.Tap("ObjectsContainer/0"));
            Host.Settle(1f);

            // The failure popup shows the locale's message and, on its second line, a 0.
            Assert.True(OnScreen("Popup_Exception_2Btn/MessageBase/Message0: " + LocaleControl.GetString(121303001)));
            Assert.True(OnScreen("Popup_Exception_2Btn/MessageBase/Message1: 0"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void BuyingACardPackRaisesTheBadgeAndClearsItsMission()
        {
            var server = TestServer.Start();
            OpenMissions(server);
            // Closing the popup leaves no mission badge, since nothing is ready to claim.
            Assert.True(Host.Tap("Popup_Daily_Mission/BtnOk"));
            Host.Settle(1f);
            Assert.Null(GameObject.Find("BtnMissionNewMark"));

            // Buying the shop's first card pack, then closing its popups and the shop.
            Host.Tap("BtnShop");
            Host.Settle(1f);
            Host.Tap("Menus/4");
            Host.Settle(0.5f);
            Host.Tap("Menus/4/ItemBase/Items/0");
            Host.Settle(0.5f);
            Host.Tap("Popup_Shop_Buy/BtnOk");
            Host.Settle(1f);
            Host.Tap("TouchPack");
            Host.Settle(0.5f);
            Host.Tap("Popup_Card_Get/BtnOk");
            Host.Settle(0.5f);
            Host.Tap("Popup_Notice_1Btn/BtnOk");
            Host.Settle(0.5f);
            Host.Tap("Popup_Shop/BtnClose");
            Host.Settle(1f);
            // The purchase cleared a mission, so the badge is back on the mission button.
            Assert.NotNull(GameObject.Find("BtnMissionNewMark"));

            Assert.True(Host.Tap("BtnMission"));
            Host.Settle(1f);
            // Row 5 is the card pack mission at 1 of 1, its count in yellow when cleared.
            Assert.True(OnScreen("ObjectsContainer/5/ContentSpriteColor/CountLabel: [FFFF00]1[5A5A5A] /1"));
            Assert.NotNull(Host.Find("ObjectsContainer/5"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void AMissionInProgressOpensTheScreenOfItsLink()
        {
            var server = TestServer.Start();
            OpenMissions(server);

            // Clear 3 songs: its link is ss://selectmusic.
            Assert.True(Host.Tap("ObjectsContainer/0"));
            Host.Settle(1f);

            // Following the link closes the mission popup before changing scene.
            Assert.Null(Popup.Get("Popup_Daily_Mission"));
            Assert.Equal(SceneControl.SCENE_TYPE.SelectMusic, SceneControl.SceneId);
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void ALockedSubscriberRowOpensTheSubscriptionShop()
        {
            var server = TestServer.Start();
            OpenMissions(server);
            // Row 8 is locked for players without the subscription.
            Assert.True(OnScreen("ObjectsContainer/8/Lock/LockLabel: Super subscribers only"));

            Assert.True(Host.Tap("ObjectsContainer/8"));
            Host.Settle(1f);

            Assert.Null(Popup.Get("Popup_Daily_Mission"));
            // The shop opens on its monthly tab, read from the popup's parameters.
            Assert.Equal(ShopPopup.TYPE.MonthlyFree, ((ShopPopup.Params)Popup.Get("Popup_Shop").ParamBuffer).type);
            Assert.Empty(Host.Errors);
            server.Stop();
        }
    }
}
