using System;
using System.IO;
using com.quaretra.superstar.app;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SettingTests
    {
        [Fact]
        public void SettingsAndDeviceIdAreKeptInPlayerPrefs()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-setting-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);

            Assert.Equal(-1, Setting.Quality);

            Setting.NoteSync = 3;
            Setting.Calibration = -0.05f;
            Setting.IsLowQuality = true;
            Setting.Quality = 2;
            Assert.Equal(3, Setting.NoteSync);
            Assert.Equal(-0.05f, Setting.Calibration);
            Assert.True(Setting.IsLowQuality);
            Assert.Equal(2, Setting.Quality);

            string uuid = Setting.UUID;
            Assert.False(string.IsNullOrEmpty(uuid));
            Assert.Equal(uuid, Setting.UUID);
            Assert.Equal(uuid, Setting.GetUniqueID());
            Assert.Contains(uuid, File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json")));
        }
    }
}
