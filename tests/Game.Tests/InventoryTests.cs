/*
 * Exercises the lobby's inventory scene on a player past the tutorial who holds given cards:
 * equipping a card into a member's slot and emptying it, selling a card for rhythm points,
 * intensifying with recommended or picked materials up to a grade change, and each sort of the
 * card list. Cards are built in the server account before the lobby loads, then the inventory is
 * opened and driven by taps. Checks read text shown on the front panel through a helper that
 * strips the path, and compare the server account's card list, the client's wallet and the
 * inventory's group items. Card labels read as member, theme, grade letter and level, and the list
 * opens newest first, highest object ID on top.
 */
using System.Linq;
using com.quaretra.superstar.app.control.contents;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The lobby's inventory: equipping, selling, intensifying and sorting the cards held.
    /// </summary>
    [Collection("Game")]
    public class InventoryTests
    {
        /// <summary>
        /// Path prefix that Shown adds to and strips from front panel lines.
        /// </summary>
        const string Front = "InventoryScene/FrontPanel/";
        // The card list's first item: items are named after their index plus the 6 of the list.
        const string FirstCard = "CardObjectList/6";

        /// <summary>
        /// Grades 0 to 3 show as C, B, A and S in card labels, as the expected names below bear
        /// out.
        /// </summary>
        static UserAccount.Card Card(long objectID, short code, int grade, int level = 1, bool isEquip = false)
        {
            return new UserAccount.Card { objectID = objectID, code = code, grade = grade, level = level, isEquip = isEquip };
        }

        // A player past the tutorial holding the cards opens the lobby's Inventory.
        static UserAccount OpenInventory(GameServer server, params UserAccount.Card[] cards)
        {
            // The cards are added to the server account before the lobby loads, so the inventory
            // lists them.
            var account = TestGame.StartToLobbyAfterTutorial(server, a =>
            {
                TestGame.SkipDailyPopups();
                a.cards.AddRange(cards);
            });
            Assert.True(Host.Tap("BtnInventory"));
            Host.Settle(0.5f);
            return account;
        }

        /// <summary>
        /// Returns the text after "path: " on the single front panel line for that path, or null
        /// when none is shown; SingleOrDefault throws if two lines match.
        /// </summary>
        static string Shown(string path)
        {
            string line = Host.Screen().SingleOrDefault(l => l.StartsWith(Front + path + ": "));
            // The extra 2 skips the colon and the space after the path.
            return line?.Substring(Front.Length + path.Length + 2);
        }

        [Fact]
        public void EquipReplacesTheMembersCardAndUnequipEmptiesIt()
        {
            var server = TestServer.Start();
            try
            {
                // Mira's Summer card is in her slot; her newer Debut card is not.
                var account = OpenInventory(server, Card(1, 2101, 2, isEquip: true), Card(2, 1101, 0));
                // The group's member label shows the equipped card, grade 2 as A.
                Assert.Contains("InventoryScene/RearPanel/GroupObjectList/1/MemberLabels/0: Mira: Summer A Lv 1", Host.Screen());

                // The list opens newest first, so the first item is card 2.
                Host.Tap(FirstCard);
                Host.Settle(0.5f);
                Host.Tap("BtnEquip");
                Host.Settle(0.5f);
                // The equip panel shows the card now in the member's slot, the one to be replaced.
                Assert.Equal("Mira: Summer A Lv 1", Shown("CardEquip/NameLabel"));
                Host.Tap("BtnExecuteEquip");
                Host.Settle(0.5f);
                // Flags in the account's card order: card 1 unequipped, card 2 equipped.
                Assert.Equal(new[] { false, true }, account.cards.Select(c => c.isEquip));
                // The selected card is now the equipped one, so its equip button is gone.
                Assert.Null(Host.Find(Front + "SelectedCard/Buttons/BtnEquip"));
                // The play scores Mira with it, and its theme level is taken.
                var equipped = InventoryControl.FindToGroupItem(1).CardItemList[0];
                Assert.Equal(2, equipped.Raw.objectID);
                Assert.Equal(1, equipped.ThemeLevel);

                Host.Tap("BtnBack");
                Host.Settle(0.5f);
                Assert.Contains("InventoryScene/RearPanel/GroupObjectList/1/MemberLabels/0: Mira: Debut C Lv 1", Host.Screen());
                Host.Tap("GroupObjectList/1/Members/0");
                Host.Settle(0.5f);
                Host.Tap("BtnUnequip");
                Host.Settle(0.5f);
                // With the slot empty, the card panel shows only the member's name.
                Assert.Equal("Mira", Shown("CardMain/NameLabel"));
                Assert.All(account.cards, c => Assert.False(c.isEquip));
                // The group item's slot is null once the card is unequipped.
                Assert.Null(InventoryControl.FindToGroupItem(1).CardItemList[0]);
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void SellingRemovesTheCardAndPaysItsGradeByLevel()
        {
            var server = TestServer.Start();
            try
            {
                // A grade B card at level 2: 300 rhythm points a level.
                var account = OpenInventory(server, Card(1, 1101, 0), Card(2, 1103, 1, 2));
                int rhythmPoint = UserControl.RhythmPoint;
                // Card 2 is the newest and so the first in the list.
                Host.Tap(FirstCard);
                Host.Settle(0.5f);
                Host.Tap("BtnSell");
                Host.Settle(0.5f);
                // Only card 1 remains on the server.
                Assert.Equal(new long[] { 1 }, account.cards.Select(c => c.objectID));
                Assert.Equal(rhythmPoint + 600, UserControl.RhythmPoint);
                // The list count follows the sale.
                Assert.Equal("1", Shown("CardListBase/CardListCount"));
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void IntensifyRaisesTheLevelWithTheRecommendedMaterialsThenUpgrades()
        {
            var server = TestServer.Start();
            try
            {
                // A grade C card tops at level 3, so two materials: the weakest cards not equipped.
                var account = OpenInventory(server, Card(1, 1102, 0, isEquip: true), Card(2, 1201, 0), Card(3, 1202, 1), Card(4, 1203, 1), Card(5, 1101, 0));
                Host.Tap(FirstCard);
                Host.Settle(0.5f);
                Host.Tap("BtnIntensify");
                Host.Settle(0.5f);
                Host.Tap("BtnRecommend");
                Host.Settle(0.5f);
                // Two materials raise level 1 to the top level 3.
                Assert.Equal("Mira: Debut C Lv 3", Shown("CardIntensify/NextLabel"));
                Assert.Equal("+200", Shown("SelectedCard/AbilityBase/card_info_ability(Clone)/Score/ScoreRiseText"));
                Host.Tap("BtnIntensifyTry");
                Host.Settle(0.5f);
                // Cards 2 and 3 were used up; the equipped card 1 and card 4 remain.
                Assert.Equal(new long[] { 1, 4, 5 }, account.cards.Select(c => c.objectID));
                Assert.Equal("Mira: Debut C Lv 3", Shown("SelectedCard/NameLabel"));

                // At the top level, one material takes it a grade up.
                Host.Tap("BtnIntensify");
                Host.Settle(0.5f);
                // The card itself is no material; the next newest is.
                Host.Tap(FirstCard);
                // Card 4, the next newest, is picked as the one material.
                Host.Tap("CardObjectList/7");
                Host.Settle(0.5f);
                Host.Tap("BtnIntensifyTry");
                Host.Settle(0.5f);
                Assert.Equal(new long[] { 1, 5 }, account.cards.Select(c => c.objectID));
                // The grade change takes C to B and the level back to 1.
                Assert.Equal("Mira: Debut B Lv 1", Shown("SelectedCard/NameLabel"));
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void EachSortOrdersTheCardList()
        {
            var server = TestServer.Start();
            try
            {
                // Four cards of mixed members, grades and levels, so each sort gives a different
                // order.
                OpenInventory(server, Card(1, 1201, 0), Card(2, 1101, 0, 2), Card(3, 2201, 3), Card(4, 1103, 1));
                var orders = new (string button, string name, string[] cards)[]
                {
                    // Newest first, as the list opens.
                    ("SortNewest", "Newest", new[] { "Sora: Debut B Lv 1", "Nova: Summer S Lv 1", "Mira: Debut C Lv 2", "Nova: Debut C Lv 1" }),
                    // By group and member.
                    ("SortGroup", "Group", new[] { "Mira: Debut C Lv 2", "Sora: Debut B Lv 1", "Nova: Summer S Lv 1", "Nova: Debut C Lv 1" }),
                    ("SortHighGrade", "High grade", new[] { "Nova: Summer S Lv 1", "Sora: Debut B Lv 1", "Mira: Debut C Lv 2", "Nova: Debut C Lv 1" }),
                    ("SortLowGrade", "Low grade", new[] { "Nova: Debut C Lv 1", "Mira: Debut C Lv 2", "Sora: Debut B Lv 1", "Nova: Summer S Lv 1" }),
                };
                foreach (var order in orders)
                {
                    // The switch opens the sort choices; the chosen button sets the order and the
                    // label shown.
                    Host.Tap("BtnSortSwitch");
                    Host.Tap(order.button);
                    Host.Settle(0.5f);
                    Assert.Equal(order.name, Shown("Sort/BtnSortSwitch/Current"));
                    // The first items are named 6 onwards, so item 6 + i is the i-th card; each is
                    // selected to read its name.
                    for (int i = 0; i < order.cards.Length; i++)
                    {
                        Host.Tap("CardObjectList/" + (6 + i));
                        Host.Settle(0.5f);
                        Assert.Equal(order.cards[i], Shown("SelectedCard/NameLabel"));
                    }
                }
                Assert.Empty(Host.Errors);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
