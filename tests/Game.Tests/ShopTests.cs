using System;
using System.IO;
using System.Linq;
using com.quaretra.superstar.app.control.contents;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop from the lobby's top bar: its tabs and buying with diamonds and gold.
    /// </summary>
    [Collection("Game")]
    public class ShopTests
    {
        // The active children of the object: the slots of a shop tab that show a product, the cards
        // of the cards-got popup.
        static int Shown(string path)
        {
            Transform t = GameObject.Find(path).transform;
            return Enumerable.Range(0, t.childCount).Count(i => t.GetChild(i).gameObject.activeSelf);
        }

        static int Shown(int tab)
        {
            return Shown("Popup_Shop/DraggablePanel/Menus/" + tab + "/ItemBase/Items");
        }

        // A new player in the lobby taps a button of the top bar.
        static Server.UserAccount OpenShop(Server.GameServer server, string topBarButton)
        {
            var account = TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
            Host.Settle(1f);
            Assert.True(Host.Tap(topBarButton));
            Host.Settle(1f);
            return account;
        }

        [Fact]
        public void EachTabListsItsCatalogue()
        {
            var server = TestServer.Start();
            OpenShop(server, "BtnGold");
            // BtnGold opens on the gold tab, the three rows of RhythmPointStoreData.
            Assert.Equal(3, Shown(2));
            // Each tab shows the rows of its table in src/Resources/Data for channel 0, all on sale
            // to this edition now; the inventory expansion shows its next step only.
            string[] tables = { "Recommend", "Diamond", "RhythmPoint", "Headphone", "Card", null, "Subscribe", "Beginner" };
            for (int tab = 0; tab < tables.Length; tab++)
            {
                Assert.True(Host.Tap("Menus/" + tab));
                Host.Settle(0.5f);
                Assert.Equal(tables[tab] == null ? 1 : JArray.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", tables[tab] + "StoreData.json"))).Count(row => (int)row["targetChannel"] == 0), Shown(tab));
            }
            // The beginner package, not bought yet, takes taps.
            Assert.True(GameObject.Find("Popup_Shop/DraggablePanel/Menus/7/ItemBase/Items").transform.GetChild(0).GetComponent<Collider>().enabled);
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void CardPackBoughtWithGold()
        {
            var server = TestServer.Start();
            OpenShop(server, "BtnGold");
            Host.Tap("Menus/4");
            Host.Settle(0.5f);
            // 10 + 1 normal cards for 9000 rhythm points.
            Host.Tap("Menus/4/ItemBase/Items/1");
            Host.Settle(0.5f);
            Host.Tap("Popup_Shop_Buy/BtnOk");
            // The cards' pictures load one by one before the pack shows; it opens on a touch.
            Host.Settle(3f);
            Assert.True(Host.Tap("TouchPack"));
            Host.Settle(0.5f);
            Assert.Equal(10, Shown("Popup_Card_Get/Cards"));
            Assert.Equal(1000, UserControl.RhythmPoint);
            Assert.Equal(11, InventoryControl.CardMap.Count);
            Host.Tap("Popup_Card_Get/BtnOk");
            Host.Settle(3f);
            Host.Tap("TouchPack");
            Host.Settle(0.5f);
            // The bonus card.
            Assert.Equal(1, Shown("Popup_Card_Get/Cards"));
            Host.Tap("Popup_Card_Get/BtnOk");
            Host.Settle(1f);
            Assert.Contains(Host.Screen(), l => l.EndsWith("Message: Thank you for your purchase."));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void DiamondsShortRefused()
        {
            var server = TestServer.Start();
            var account = OpenShop(server, "BtnCash");
            // The server's wallet went down since the game took it.
            account.diamond = 20;
            Host.Tap("Menus/4");
            Host.Settle(0.5f);
            // 1 premium card for 30 diamonds.
            Host.Tap("Menus/4/ItemBase/Items/2");
            Host.Settle(0.5f);
            Host.Tap("Popup_Shop_Buy/BtnOk");
            Host.Settle(1f);
            Assert.Contains(Host.Screen(), l => l.EndsWith("Message: Not enough diamonds."));
            Host.Tap("Popup_Notice_1Btn/BtnOk");
            Host.Settle(0.5f);
            // The three rows of DiamondStoreData.
            Assert.Equal(3, Shown(1));
            Assert.Empty(Host.Errors);
            server.Stop();
        }

        [Fact]
        public void InventoryExpansionRaisesLimit()
        {
            var server = TestServer.Start();
            OpenShop(server, "BtnTicket");
            Host.Tap("Menus/5");
            Host.Settle(0.5f);
            Host.Tap("Menus/5/ItemBase/Items/0");
            Host.Settle(0.5f);
            Host.Tap("Popup_Shop_Buy/BtnOk");
            Host.Settle(1f);
            Assert.Equal(0, UserControl.Diamond);
            Assert.Equal(60, UserControl.CardInvenMaxCount);
            Host.Tap("Popup_Notice_1Btn/BtnOk");
            Host.Settle(0.5f);
            // The next step is on sale.
            Assert.Contains(Host.Screen(), l => l.EndsWith("Menus/5/ItemBase/Items/0/Price: 100"));
            Assert.Empty(Host.Errors);
            server.Stop();
        }
    }
}
