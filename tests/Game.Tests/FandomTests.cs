using System.Linq;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.popup;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The lobby's fandom and event buttons.
    /// </summary>
    [Collection("Game")]
    public class FandomTests
    {
        static bool OnScreen(string line)
        {
            // EndsWith matches the end of a screen line, so an expected line can drop its leading
            // object path.
            return Host.Screen().Any(l => l.EndsWith(line));
        }

        static void Tap(string name)
        {
            Assert.True(Host.Tap(name), name);
            Host.Settle(0.5f);
        }

        [Fact]
        public void PlayerWithoutFandomChoosesAGroupCreatesAFandomAndSeesItsInformation()
        {
            var server = TestServer.Start();
            var account = TestGame.StartToLobbyAfterTutorial(server, a =>
            {
                TestGame.SkipDailyPopups();
                // The nickname is what the new fandom's master label shows.
                a.nickname = "MiraFan";
            });

            Tap("BtnFandom");
            Tap("Popup_Fandom_Artist/Groups/1");
            Tap("Popup_Fandom_Artist/BtnOk");
            // The list shows fandoms the server already holds for the group, each with its own
            // master.
            Assert.True(OnScreen("FandomList/1/Name: Starlight Garden"));
            Assert.True(OnScreen("FandomList/2/Master: SoraKeeper"));
            Assert.True(Host.Type("Popup_Fandom_First/NameInput", "Mira Forever"));
            Tap("Popup_Fandom_First/BtnCreate");

            // A new fandom takes its creator's user object ID as its ID.
            Assert.Equal(account.userObjectID, account.fandomId);
            Assert.True(OnScreen("Popup_Fandom/NameLabel: Mira Forever"));
            Assert.True(OnScreen("Popup_Fandom/GroupLabel: Starlight"));
            Assert.True(OnScreen("Popup_Fandom/MasterLabel: MiraFan"));
            // After creation the first-fandom popup is closed and the fandom's own popup is shown.
            Assert.Null(Popup.Get("Popup_Fandom_First"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void EventButtonShowsTheFirstEventsDatesAndStepProgress()
        {
            var server = TestServer.Start();
            TestGame.StartToLobbyAfterTutorial(server, a =>
            {
                TestGame.SkipDailyPopups();
                // Today's first mission is marked as rewarded, which the event counts as one
                // mission cleared today.
                Missions.Today(a, server.Now)[0].isTakeReward = true;
            });

            Tap("EventBtn");
            // The date line is the locale's format string filled with the event's fixed start and
            // end values.
            Assert.True(OnScreen("CKPopupEvent/DateLabel: " + string.Format(LocaleControl.GetString(140013001), 12, 1, 10, 0, 12, 31, 23, 59)));
            Assert.True(OnScreen("CKPopupEvent/StateLabel: Daily missions cleared today: 1"));
            Assert.True(OnScreen("StepList/0/ProgressLabel: 100%"));
            // The second step shows half its progress from the same single cleared mission.
            Assert.True(OnScreen("StepList/1/ProgressLabel: 50%"));
            Assert.True(OnScreen("MenuList/1/NameLabel: " + LocaleControl.GetString(140044001) + "2"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }
    }
}
