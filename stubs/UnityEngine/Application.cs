// Stand-in for UnityEngine.Application, Screen, SystemInfo, QualitySettings, AndroidJavaObject and the enums
// RuntimePlatform, SystemLanguage, NetworkReachability (Unity engine): plain .NET replacement so the game's scripts
// run off-engine. Platform, language, reachability and screen size are set by the host.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage { English = 10, Japanese = 22 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static Application() { Reset(); }
        public static RuntimePlatform platform { get; set; }
        public static SystemLanguage systemLanguage { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static int targetFrameRate { get; set; }
        public static bool isEditor { get { return false; } }

        // GOLF_DATA_PATH, else a folder under the system temp folder; created on first use.
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GOLF_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "golf-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath { get { return Resources.AssetsDir ?? AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        /// <summary>
        /// This stub only logs the URL, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        /// <summary>
        /// This stub only logs, and the program keeps running, while Unity ends the player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }

        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
        public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }

        internal static void Reset()
        {
            platform = RuntimePlatform.LinuxPlayer; systemLanguage = SystemLanguage.Japanese;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; targetFrameRate = -1;
        }
    }

    public static class Screen
    {
        static Screen() { Reset(); }
        public static int width { get; set; }
        public static int height { get; set; }
        internal static void Reset() { width = 1136; height = 640; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "PC";
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    // No Java here: calls do nothing and answer the type's default.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
    }
}
