using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.quaretra.superstar.app.scene;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.view.ingame;
using com.quaretra.superstar.app.view.main;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.app;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.client.storage;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tests that run the game share its static state, so they run one at a time, apart
    /// from all other tests.
    /// </summary>
    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection
    {
    }

    /// <summary>
    /// Starts the game as the host does: scene Game, with a new empty persistent data folder or
    /// the one of an earlier start.
    /// </summary>
    static class TestGame
    {
        public static string Start(string dataFolder = null)
        {
            // Scene Game names the game's types, so its assembly must be loaded first.
            _ = typeof(Startup).Assembly;
            // As in a new process: no control of the last run is open. ViewControl.Open would close
            // it itself, and with it the new run's panels. An open NetworkControl would check the
            // time sync of the last run's login against the new run's clock. Nor is the device id read.
            ViewControl.Close();
            NetworkControl.Close();
            WWWFile.StopTasks();
            foreach (var (type, name) in new[] { (typeof(LoadingIndicator), "IsShown"), (typeof(LoadingIndicator), "IsShownTwo"),
                (typeof(LoadingIndicator), "IsLocked"), (typeof(Wait), "LockCount"), (typeof(Fade), "IsActive_"), (typeof(Setting), "UUID_") })
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            dataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataFolder);
            Host.LoadFirstScene("Game");
            Host.Settle(0.5f);
            return dataFolder;
        }

        /// <summary>
        /// Starts the game on a new data folder (TestServer.Start first) and takes a new player to
        /// the Lobby: agrees to the terms, starts a new game (a guest account on the server),
        /// touches the title and lets the tutorial's sync song play out. Returns the data folder.
        /// </summary>
        public static string StartToLobby()
        {
            string dataFolder = Start();
            Host.Tap("BtnCheck");
            Host.Tap("AgreeCommonBtn");
            Host.Tap("BtnNewGame");
            // The first download takes a few seconds of game time.
            Host.Settle(5f);
            Host.Tap("BtnTutorial");
            // The fade and the sync song (5.5 s) before the Lobby.
            Host.Settle(8f);
            return dataFolder;
        }

        /// <summary>
        /// Marks today's attendance, daily missions and lobby offer as seen on the device of the
        /// signed-in player, so that the lobby's entry goes past their popups (for the setup of
        /// StartToLobbyAfterTutorial).
        /// </summary>
        public static void SkipDailyPopups()
        {
            string now = TimeControl.CurrentTimeMs.ToString();
            UserControl.Prefs.SetString("attendance_time", now, false);
            UserControl.Prefs.SetInt("attendance_today", 1, false);
            UserControl.Prefs.SetString("PurchasePopupConfirmTimeMs0", now, false);
            UserControl.Prefs.SetString("mission_lastTime", now, true);
        }

        /// <summary>
        /// As StartToLobby, then marks the new account's tutorial done on the server (and lets
        /// `setup` change its state) and starts again on the same folder: the player logs in by
        /// itself and enters the Lobby past the tutorial. Returns the account.
        /// </summary>
        public static Server.UserAccount StartToLobbyAfterTutorial(Server.GameServer server, Action<Server.UserAccount> setup = null)
        {
            string dataFolder = StartToLobby();
            Server.UserAccount account = server.Accounts[server.Accounts.Keys.Max()];
            account.tutorialStep = 6;
            setup?.Invoke(account);
            Start(dataFolder);
            Host.Settle(5f);
            Host.Tap("BtnTutorial");
            Host.Settle(0.5f);
            return account;
        }

        /// <summary>
        /// From the lobby: Play, the song and the difficulty, Start; returns the play's view in
        /// the frame the song starts (its clock at 0).
        /// </summary>
        public static IngameView StartSong(short musicCode, Difficult difficult)
        {
            Host.Tap("BtnNext");
            Host.Settle(0.5f);
            // A song's slot is named after its place in the list, past the 6 slot objects.
            Host.Tap("Slots/" + (Storage<short, MusicControl.Data>.KeyValues.Select(pair => pair.Key).ToList().IndexOf(musicCode) + 6));
            Host.Tap("Difficult/" + (int)difficult);
            Host.Tap("BtnNext");
            WaitForPlay();
            return (IngameView)SceneControl.SceneInstance.MainViewComponent;
        }

        /// <summary>
        /// Runs frames up to the one that opens the play scene, where the song starts (at most
        /// 10 s of game time).
        /// </summary>
        public static void WaitForPlay()
        {
            for (int i = 0; i < 300 && !(SceneControl.SceneInstance is IngameScene); i++)
            {
                Host.RunFrame();
            }
        }

        /// <summary>
        /// As StartSong, then plays the chart to its end on the game's clock: with tapAll each
        /// note's lane is pressed at the note's time and let go at once (a long note at its end),
        /// else nothing is touched.
        /// </summary>
        public static void PlaySong(short musicCode, Difficult difficult, bool tapAll)
        {
            IngameView view = StartSong(musicCode, difficult);
            IngameChart chart = IngameLoadingScene.Datas.Chart;
            var touches = new List<(float time, GameObject lane, bool press)>();
            foreach (IngameChart.Note note in tapAll ? chart.notes : new IngameChart.Note[0])
            {
                touches.Add((note.time, view.Lanes[note.lane], true));
                touches.Add((note.IsLong ? note.end : note.time, view.Lanes[note.lane], false));
            }
            float now = 0f;
            foreach (var touch in touches.OrderBy(touch => touch.time))
            {
                Host.Wait(touch.time - now);
                now = touch.time;
                UICamera.Notify(touch.lane, "OnPress", touch.press);
            }
            Host.Wait(chart.length - now);
        }
    }
}
