// Stand-in for UnityEngine's Time, Debug, Application, Screen and Input: the game clock, console logging, scene loads and device settings.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        // The game's own clock: each frame adds 1/30 s; real time follows it.
        public static float time
        {
            get { return Host.frame / 30f; }
        }

        public static float deltaTime
        {
            get { return 1f / 30f; }
        }

        public static float realtimeSinceStartup
        {
            get { return time; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public enum SystemLanguage
    {
        English = 10,
    }

    public enum RuntimePlatform
    {
        Android = 11,
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        // The stand-in device speaks English.
        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        // The game was built for Android.
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        // GAME_DATA_PATH, else a folder "persistent" beside the program.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(AppContext.BaseDirectory, "persistent");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The files built into the application: the Resources folder beside the program.
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        // The scene Resources/Scenes/<name>.prefab replaces every object not kept by DontDestroyOnLoad on the next frame.
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            operation.scene = name;
            Host.loads.Add(operation);
            return operation;
        }

        // The host ends the program when it sees this. As in Unity, quitting writes the PlayerPrefs.
        public static void Quit()
        {
            PlayerPrefs.Save();
            Host.HasQuit = true;
        }
    }

    public static class Screen
    {
        // The stand-in device has a 1280x720 screen held in landscape; SetResolution changes the size it renders at.
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    // No touch or key reaches the game but the back key that the host sends.
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Escape && Host.escape;
        }
    }
}
