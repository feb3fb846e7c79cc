/*
 * Checks the lobby after the tutorial with the daily popups skipped: its button labels, the top
 * bar's starting wallet and league, the news, the mail badge for a new account's welcome gift, and
 * the back key's exit prompt. A second test replaces the account's mail with one gift and follows
 * receiving it into the wallet, on the server account and in the top bar.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class LobbyTests
    {
        private static bool OnScreen(string text)
        {
            return Host.Screen().Any(line => line.Contains(text));
        }

        [Fact]
        public void LobbyShowsItsButtonsTheTopBarTheNewsAndTheMailBadge()
        {
            var server = TestServer.Start();
            TestGame.StartToLobbyAfterTutorial(server, account => TestGame.SkipDailyPopups());

            Assert.True(OnScreen("BtnInventory/BtnInventoryText: Inventory"));
            Assert.True(OnScreen("BtnNext/Label: Play"));
            // A new account's starting values: 50 diamonds, 10,000 rhythm points, Bronze League.
            Assert.True(OnScreen("User/DiamondLabel: 50"));
            Assert.True(OnScreen("User/RhythmPointLabel: 10,000"));
            Assert.True(OnScreen("User/LeagueLabel: Bronze League"));
            Assert.True(OnScreen("[LobbyScene/MainPanel/groupView/News1]"));
            // The new account's welcome gift.
            Assert.True(OnScreen("BtnMessageNewMark/NewLabel: New"));

            Host.Back();
            Host.Settle(0.5f);
            // Back in the lobby asks before quitting, as it does on the title.
            Assert.True(OnScreen("Popup_Exit/MessageBase/Message: Quit the game?"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void ReceivingAMessageAddsItsItemToTheWallet()
        {
            var server = TestServer.Start();
            var account = TestGame.StartToLobbyAfterTutorial(server, a =>
            {
                TestGame.SkipDailyPopups();
                // The welcome gift is removed so the seeded gift is the only message, at row 0.
                a.messages.Clear();
                // Item 2 with a quantity of 3 shows up as headphones in the wallet.
                a.messages.Add(new Server.UserAccount.Message { title = "Gift", item = 2, quantity = 3 });
            });

            Assert.True(Host.Tap("BtnMessage"));
            Host.Settle(0.5f);
            Assert.True(OnScreen("MessageList/0/Title: Gift"));
            // The remaining time of a new message.
            Assert.True(OnScreen("MessageList/0/Time: 29 days"));
            Assert.True(Host.Tap("MessageList/0/BtnReceive"));
            Host.Settle(0.5f);
            Assert.True(Host.Tap("Popup_Reward/BtnOk"));
            Host.Settle(0.5f);
            // Receiving empties the list, which then shows its empty label.
            Assert.True(OnScreen("EmptyLabel: No mail."));
            Assert.True(Host.Tap("Popup_Message_List/BtnOk"));
            Host.Settle(0.5f);

            // The 5 headphones held before plus the gift's 3.
            Assert.Equal(8, account.headphone);
            Assert.Empty(account.messages);
            Assert.True(OnScreen("User/HeadphoneLabel: 8"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }
    }
}
