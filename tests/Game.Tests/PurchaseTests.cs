/*
 * Buys diamonds through the shop's first diamond item and unlocks a song with diamonds, checking
 * counts both on the server account and in UserControl. The store's answer comes from the static
 * PluginIAP.Pay hook. Left null, the purchase is cancelled; in the paid test the hook marks the
 * server's newest purchase as paid and reports success. A purchase's status reads 0 while
 * unchecked, 3 once delivered and 1 once settled as failed.
 */
using System.Linq;
using com.quaretra.superstar.app.control.contents;
using sdkplugin;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Purchases with real money go to the billing stand-in, which never takes a payment unless the
    /// test plays the store (PluginIAP.Pay); and the unlock of a song with diamonds.
    /// </summary>
    [Collection("Game")]
    public class PurchaseTests
    {
        /// <summary>
        /// Each tap must hit a button; a second then passes for the server's reply and the next
        /// popup.
        /// </summary>
        static void Tap(string name)
        {
            Assert.True(Host.Tap(name), name);
            Host.Settle(1f);
        }

        // A player past the tutorial opens the diamonds of the shop.
        static UserAccount OpenDiamonds(GameServer server)
        {
            var account = TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
            Tap("BtnCash");
            return account;
        }

        // 60 diamonds for 0.99.
        static void BuyDiamonds()
        {
            Tap("Menus/1/ItemBase/Items/0");
            Tap("Popup_Shop_Buy/BtnOk");
        }

        [Fact]
        public void UnpaidPurchaseIsCancelledAndGivesNothing()
        {
            var server = TestServer.Start();
            var account = OpenDiamonds(server);
            BuyDiamonds();
            Assert.Contains(Host.Screen(), l => l.EndsWith("Message: The purchase was cancelled."));
            Tap("Popup_Notice_1Btn/BtnOk");
            Assert.NotNull(Host.Find("Menus/1/ItemBase/Items/0"));
            // The new player's 50 diamonds are untouched on both sides, and the item stays on
            // sale.
            Assert.Equal(50, account.diamond);
            Assert.Equal(50, UserControl.Diamond);
            // Never checked: the next start settles it as failed.
            Assert.Equal(0, account.purchases.Single().status);
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void PaidPurchaseGivesItsDiamondsOnce()
        {
            var server = TestServer.Start();
            var account = OpenDiamonds(server);
            // The purchase the game has just opened on the server is the last in the list, so that
            // is the one marked paid.
            PluginIAP.Pay = order => { account.purchases.Last().paid = true; return true; };
            try
            {
                BuyDiamonds();
                Tap("Popup_Reward/BtnOk");
                Assert.Contains(Host.Screen(), l => l.EndsWith("Message: Thank you for your purchase."));
                // 50 to start plus 60 bought gives 110, counted once though the purchase shows
                // both the reward popup and the thank-you notice.
                Assert.Equal(110, account.diamond);
                Assert.Equal(110, UserControl.Diamond);
                Assert.Equal(3, account.purchases.Single().status);
                Assert.Empty(Host.Errors);
            }
            finally
            {
                // The hook is static, so it is cleared here even when an assert fails, leaving
                // later tests with purchases that are not paid.
                PluginIAP.Pay = null;
                server.Stop();
            }
        }

        [Fact]
        public void UnfinishedPurchaseIsSettledAtTheNextStart()
        {
            var server = TestServer.Start();
            var account = TestGame.StartToLobbyAfterTutorial(server, a =>
            {
                TestGame.SkipDailyPopups();
                // Two purchases are seeded before login, both for the same item: the first paid
                // and not yet delivered, the second unpaid.
                a.purchases.Add(new UserAccount.Purchase { objectID = 1, itemCategory = 0, code = 1, paid = true });
                a.purchases.Add(new UserAccount.Purchase { objectID = 2, itemCategory = 0, code = 1 });
            });
            // The title shows what the paid one gave before it can be touched.
            Tap("Popup_Reward/BtnOk");
            Tap("BtnTutorial");
            // Only the paid one is delivered: 50 + 60 = 110, and the two statuses become delivered
            // and failed, in the order they were added.
            Assert.Equal(110, account.diamond);
            Assert.Equal(110, UserControl.Diamond);
            Assert.Equal(new[] { 3, 1 }, account.purchases.Select(p => p.status));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void UnlockSpendsDiamondsAndOpensTheSong()
        {
            var server = TestServer.Start();
            var account = TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
            Tap("BtnNext");
            // Midnight Crown, 30 diamonds.
            Tap("Slots/9");
            Tap("BtnUnlock");
            // 50 diamonds less the song's 30 leaves 20. Song code 54 joins the unlocked list, and
            // the slot trades Unlock for Next.
            Assert.Equal(20, account.diamond);
            Assert.Equal(20, UserControl.Diamond);
            Assert.Contains((short)54, account.unlockedMusics);
            Assert.Null(Host.Find("BtnUnlock"));
            Assert.NotNull(Host.Find("BtnNext"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }
    }
}
