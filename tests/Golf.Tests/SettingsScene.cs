// The host's part for the settings, migration, replay and tutorial tests: a device's data folder, the game started
// on it through GolfHost's Title scene, and small objects of the screens these tests use.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

static class SettingsScene
{
    public static string NewDevice()
    {
        string dir = Path.Combine(Path.GetTempPath(), "golf-settings-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Starts (or restarts) the game on the device whose data is in folder and waits for the boot sync;
    // alsoBuild adds to what GolfHost builds for a scene.
    public static Game Boot(string folder, Action<string> alsoBuild = null)
    {
        GolfHost.NewWorld(folder);
        Action<string> host = Engine.SceneBuilder;
        if (alsoBuild != null) Engine.SceneBuilder = scene => { host(scene); alsoBuild(scene); };
        SceneManager.LoadScene("Title");
        Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Title" && !Singleton<NCMBEventManager>.Instance.IsSyncConnecting(), 600);
        return Singleton<Game>.Instance;
    }

    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return GolfHost.Blank(name, true, parent).AddComponent<T>();
    }
}
