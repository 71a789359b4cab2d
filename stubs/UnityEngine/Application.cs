// Stand-in for the Unity engine (UnityEngine): Application (levels, platform, paths), PlayerPrefs, Debug, Screen, SystemInfo, Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        struct LevelLoad
        {
            public string name;
            public bool additive;
            public AsyncOperation op;
        }

        static readonly List<LevelLoad> s_Loads = new List<LevelLoad>();
        static readonly List<string> s_LevelIndex = new List<string>();
        /// <summary>
        /// This stub keeps the path under the system temp folder and lets it be set, unlike Unity,
        /// where persistentDataPath is read-only and points at a folder kept for the app.
        /// </summary>
        static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");

        // Builds the named level; set by the start program. When null, level loads are only logged.
        public static Action<string> levelLoader;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static int targetFrameRate { get; set; }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        public static void LoadLevel(string name)
        {
            s_Loads.Add(new LevelLoad { name = name });
        }

        public static void LoadLevelAdditive(string name)
        {
            s_Loads.Add(new LevelLoad { name = name, additive = true });
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            var op = new AsyncOperation();
            s_Loads.Add(new LevelLoad { name = name, additive = true, op = op });
            return op;
        }

        internal static void ProcessLevelLoads()
        {
            LevelLoad[] loads = s_Loads.ToArray();
            s_Loads.Clear();
            foreach (LevelLoad load in loads)
            {
                if (!load.additive)
                {
                    foreach (GameObject go in GameObject.s_All.ToArray())
                    {
                        if (go.transform.parent == null && !go.m_DontDestroy)
                        {
                            go.DestroyNow();
                        }
                    }
                }
                if (levelLoader == null)
                {
                    Debug.Log("LoadLevel " + load.name + " (no level loader set)");
                }
                else
                {
                    try
                    {
                        levelLoader(load.name);
                    }
                    catch (Exception e)
                    {
                        EngineLoop.Report(e);
                    }
                }
                // In this stub, the index passed to OnLevelWasLoaded is the order in which a name
                // was first loaded, unlike Unity, where it is the level's index in the build
                // settings.
                if (!s_LevelIndex.Contains(load.name))
                {
                    s_LevelIndex.Add(load.name);
                }
                Messages.Broadcast("OnLevelWasLoaded", s_LevelIndex.IndexOf(load.name));
                if (load.op != null)
                {
                    load.op.m_Done = true;
                }
            }
        }

        internal static void ResetState()
        {
            s_Loads.Clear();
            s_LevelIndex.Clear();
            targetFrameRate = 0;
        }

        public static void OpenURL(string url)
        {
            // This stub only logs the URL; Unity opens it in the system's browser.
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Messages.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
            EngineLoop.QuitRequested = true;
        }
    }

    // Kept in a file under Application.persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        internal static void Unload()
        {
            s_Values = null;
        }

        public static string GetString(string key)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : "";
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // This stub writes every change to the file at once, unlike Unity, which writes to
            // disk on Save or when the application quits.
            Save();
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Dictionary<string, string> values = Values;
            File.WriteAllText(s_File, JsonSerializer.Serialize(values));
        }
    }

    public static class Debug
    {
        /// <summary>
        /// This stub always gives false, unlike Unity, where it is true in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void Break()
        {
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static float dpi { get { return 160f; } }
        public static int sleepTimeout { get; set; }

        static Screen()
        {
            ResetState();
        }

        internal static void ResetState()
        {
            // This stub starts at a fixed 640 by 960 at 160 dpi, unlike Unity, which reports the
            // real display.
            width = 640;
            height = 960;
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Caching
    {
        public static long maximumAvailableDiskSpace { get; set; }
        public static bool ready { get { return true; } }

        public static bool CleanCache()
        {
            return true;
        }
    }
}
