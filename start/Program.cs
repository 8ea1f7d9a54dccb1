// The start: boots the game as the engine would (Title scene, frames, taps) and follows it to its next scene.
// Data folder: $GOLF_DATA_PATH, else <temp>/golf-data. Exit code 0 when the game reached the scene it heads for.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main()
    {
        string data = Environment.GetEnvironmentVariable("GOLF_DATA_PATH");
        if (string.IsNullOrEmpty(data)) data = Path.Combine(Path.GetTempPath(), "golf-data");
        GolfHost.NewWorld(data);
        Console.WriteLine("[start] data folder: " + data);
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[start] scene: " + scene.name);

        string reached = GolfHost.Boot(3000, line => Console.WriteLine("[start] " + line));
        string target = Singleton<Game>.Instance != null && Singleton<Game>.Instance.SystemData.FirstStartUp ? "CharacterSelect" : "MainMenu";
        Console.WriteLine("[start] frames: " + Time.frameCount + ", scene: " + reached + ", heading for: " + target
            + ", script exceptions: " + Engine.Exceptions.Count);
        return reached == target ? 0 : 1;
    }
}
