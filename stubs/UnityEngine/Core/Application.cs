// Stand-in for Unity's Application: level loading through PlayerLoop, the data folders (settings
// UNITY_PERSISTENT_DATA_PATH and UNITY_DATA_PATH point them elsewhere; data is found above the start folder), the platform, Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_persistent;
        public static string persistentDataPath
        {
            get
            {
                if (s_persistent == null)
                {
                    s_persistent = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                        ?? Path.Combine(Path.GetTempPath(), "fishing-game-persistent");
                    Directory.CreateDirectory(s_persistent);
                }
                return s_persistent;
            }
            // Unity's persistentDataPath is read-only; this stub lets it be set and creates the
            // folder.
            set { s_persistent = value; Directory.CreateDirectory(value); }
        }
        public static string dataPath { get; set; } = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? FindData(Directory.GetCurrentDirectory()) ?? FindData(AppContext.BaseDirectory) ?? Path.GetFullPath("data");
        // The project's data folder: the nearest "data" folder above the start folder that holds the bundles.
        static string FindData(string from)
        {
            for (DirectoryInfo dir = new DirectoryInfo(from); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "data", "data"))) return Path.Combine(dir.FullName, "data");
            return null;
        }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }
        public static string version { get; set; } = "1.0.0";
        public static string unityVersion { get { return "4.6.0"; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Korean;
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static int loadedLevel { get; private set; }
        public static string loadedLevelName { get; private set; } = "";
        public static int levelCount { get { return PlayerLoop.SceneNames.Length; } }
        public static bool isLoadingLevel { get; private set; }
        internal static void SetLoadedLevel(string name)
        {
            loadedLevelName = name;
            loadedLevel = Array.IndexOf(PlayerLoop.SceneNames, name);
        }
        static string NameOf(int index) { return index >= 0 && index < PlayerLoop.SceneNames.Length ? PlayerLoop.SceneNames[index] : index.ToString(); }

        public static void LoadLevel(string name) { PlayerLoop.LoadLevel(name, false); }
        public static void LoadLevel(int index) { LoadLevel(NameOf(index)); }
        public static void LoadLevelAdditive(string name) { PlayerLoop.LoadLevel(name, true); }
        public static void LoadLevelAdditive(int index) { LoadLevelAdditive(NameOf(index)); }
        /// <summary>
        /// Unity's async load finishes over later frames. This stub calls the same load as
        /// LoadLevel and returns an operation already marked done.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation { isDone = true }; }
        public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(NameOf(index)); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { LoadLevelAdditive(name); return new AsyncOperation { isDone = true }; }
        public static AsyncOperation LoadLevelAdditiveAsync(int index) { return LoadLevelAdditiveAsync(NameOf(index)); }

        public static void Quit() { PlayerLoop.QuitRequested = true; }
        /// <summary>
        /// This stub only logs the URL, where Unity opens it. CaptureScreenshot below writes
        /// nothing, where Unity saves an image.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void CaptureScreenshot(string fileName) { }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English, Korean, Japanese, Chinese, Unknown }
}
