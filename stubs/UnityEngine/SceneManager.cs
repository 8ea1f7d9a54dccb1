// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) (Unity engine): plain .NET
// replacement so the game's scripts run off-engine. Loads take effect at the end of the frame (Engine.cs); the
// objects a scene holds come from the host's Engine.SceneBuilder.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void ClearLoaded() { sceneLoaded = null; }
        internal static void RaiseLoaded(Scene s, LoadSceneMode m) { if (sceneLoaded != null) sceneLoaded(s, m); }

        public static Scene GetActiveScene() { return Engine.activeScene; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.QueueLoad(sceneName, Engine.BuildScenes.IndexOf(sceneName), mode, false); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Engine.QueueLoad(NameOf(sceneBuildIndex), sceneBuildIndex, mode, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.QueueLoad(sceneName, Engine.BuildScenes.IndexOf(sceneName), mode, true); }
        public static bool UnloadScene(string sceneName) { return Engine.Unload(sceneName); }

        /// <summary>
        /// An index outside the build list is named by its own digits, so 7 becomes "7", and the
        /// load is still queued; Unity refuses such a load with an error.
        /// </summary>
        static string NameOf(int index) { return index >= 0 && index < Engine.BuildScenes.Count ? Engine.BuildScenes[index] : index.ToString(); }
    }
}
