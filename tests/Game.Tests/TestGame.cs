using System;
using System.IO;
using com.quaretra.superstar.app;
using com.quaretra.superstar.app.control;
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
    /// Starts the game as the host does: scene Game, with a new empty persistent data folder.
    /// </summary>
    static class TestGame
    {
        public static void Start()
        {
            // Scene Game names the game's types, so its assembly must be loaded first.
            _ = typeof(Startup).Assembly;
            // As in a new process: no control of the last run is open. ViewControl.Open would close
            // it itself, and with it the new run's panels.
            ViewControl.Close();
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
            Host.LoadFirstScene("Game");
            Host.Settle(0.5f);
        }
    }
}
