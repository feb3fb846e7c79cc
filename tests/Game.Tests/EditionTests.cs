using System;
using System.IO;
using System.Linq;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.client.model.type;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The operator and channel editions of the device's SDK, set as the SDK stand-in reads them.
    /// </summary>
    [Collection("Game")]
    public class EditionTests
    {
        /// <summary>
        /// Contains matches a text anywhere in a screen line.
        /// </summary>
        private static bool OnScreen(string text)
        {
            return Host.Screen().Any(line => line.Contains(text));
        }

        /// <summary>
        /// A failed tap reports the missing object's name; half a second of settling follows each
        /// tap.
        /// </summary>
        private static void Tap(string name)
        {
            Assert.True(Host.Tap(name), name);
            Host.Settle(0.5f);
        }

        /// <summary>
        /// The operator's lobby menu: About shows the version, Help its popup, More games the
        /// operator's page.
        /// </summary>
        [Fact]
        public void OperatorMenuOpensAboutHelpAndMoreGames()
        {
            // Set before the server and game start, so the edition is read from the first frame.
            Environment.SetEnvironmentVariable("SDK_OPERATOR", "EDITON_EGAME");
            GameServer server = TestServer.Start();
            // The current error writer is saved so the finally block can put it back.
            TextWriter error = Console.Error;
            try
            {
                // The daily popups are skipped so the operator menu is the first thing tapped.
                TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
                Tap("OpMenu/BtnAbout");
                Assert.True(OnScreen("Popup_Notice_1Btn/MessageBase/Message: 再踢一脚V1.0.0"));
                Tap("Popup_Notice_1Btn/BtnOk");
                Tap("OpMenu/BtnHelp");
                Assert.True(OnScreen("Popup_Long_1Btn/TitleBase/TitleLabel: 帮助"));
                Tap("Popup_Long_1Btn/BtnOk");

                var log = new StringWriter();
                Console.SetError(log);
                Tap("OpMenu/BtnMoreGame");
                Assert.Contains("more games page: opened", log.ToString());
                Assert.Empty(Host.Errors);
            }
            finally
            {
                // The writer is restored before the variable is cleared and the server stops, even
                // when an assertion failed.
                Console.SetError(error);
                Environment.SetEnvironmentVariable("SDK_OPERATOR", null);
                server.Stop();
            }
        }

        /// <summary>
        /// The channel's sign-in at the title plays a guest account of the device, whose shop sells
        /// the card packs of channel 1169 and so the tutorial's; the profile's logout ends it and
        /// goes back to the title, where back runs the channel's exit.
        /// </summary>
        [Fact]
        public void ChannelSignsInAndLogsOutFromTheProfile()
        {
            // Channel 1169, written with leading zeros; the shop check below compares it as the
            // number 1169.
            Environment.SetEnvironmentVariable("SDK_CHANNEL", "001169");
            GameServer server = TestServer.Start();
            try
            {
                TestGame.Start();
                Tap("BtnCheck");
                Tap("AgreeCommonBtn");
                // This edition has no ordinary login button; only the channel's sign-in is
                // offered.
                Assert.Null(Host.Find("BtnLogin"));
                Tap("BtnKameleon5DSYLogin");
                // The sign-in takes a while, so the host settles five seconds before checking.
                Host.Settle(5f);
                Assert.True(OnScreen("TextTouchKameleon5DSY/Label"));
                Assert.True(LoginControl.IsLogined);
                Tap("BtnTutorial");
                // The tutorial start loads its scene, hence the longer settle.
                Host.Settle(8f);

                // Tutorial steps: pick a star, then take the first message's reward before going
                // to the shop.
                Tap("Popup_Select_Star/Stars/201");
                Tap("BtnMessage");
                Tap("MessageList/1/BtnReceive");
                Tap("Popup_Message_List/BtnOk");
                Tap("BtnShop");
                Tap("Menus/4");
                // The expected packs are the data file's rows whose targetChannel is 1169, in file
                // order.
                var packs = JArray.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "CardStoreData.json")))
                    .Where(row => (int)row["targetChannel"] == 1169).Select(row => (short)row["code"]);
                // Assert.Equal compares in order, so the shop must list exactly these packs in the
                // file's order.
                Assert.Equal(packs, Enumerable.Range(0, CardStoreControl.DisplayList.Count).Select(i => CardStoreControl.DisplayList[i].Code));
                Transform items = GameObject.Find("Popup_Shop/DraggablePanel/Menus/4/ItemBase/Items").transform;
                // Only as many item slots are active as there are packs; the others are hidden.
                Assert.Equal(packs.Count(), Enumerable.Range(0, items.childCount).Count(i => items.GetChild(i).gameObject.activeSelf));
                Tap("Menus/4/ItemBase/Items/0");
                Tap("Popup_Shop_Buy/BtnOk");
                Host.Settle(3f);
                Tap("TouchPack");
                Tap("Popup_Card_Get/BtnEquip");
                Tap("Popup_Notice_1Btn/BtnOk");
                // Buying and equipping the first pack leaves the tutorial at its card equip step.
                Assert.Equal(TutorialStep.BOA_CARD_EQUIP, TutorialControl.Step);
                Tap("Popup_Shop/BtnClose");

                Tap("BtnProfile");
                Tap("BtnSupportAndLogout_Logout");
                // Logout ends the sign-in and returns to the title.
                Assert.False(LoginControl.IsLogined);
                Assert.Equal(SceneControl.SCENE_TYPE.Title, SceneControl.SceneId);
                // The title offers the channel's sign-in button again.
                Assert.True(OnScreen("[TitleScene/MainPanel/SelectBase/BtnKameleon5DSYLogin]"));
                Assert.Empty(Host.Errors);
                Host.Back();
                Host.Settle(0.5f);
                // On the title, back runs the channel's exit and quits without an exit popup.
                Assert.True(Host.HasQuit);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SDK_CHANNEL", null);
                server.Stop();
            }
        }
    }
}
