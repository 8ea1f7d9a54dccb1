/*
 * Boots the game from the Title scene in a new world and checks which scene it settles in. A new
 * user reaches CharacterSelect through the tutorial. A user whose saved flags mark the first
 * start-up and tutorial as done reaches MainMenu. A forced-update version on the backend above the
 * app's own keeps the boot on Title behind its update dialog. Every test also requires that Engine
 * recorded no exceptions.
 */
using System;
using System.IO;
using NCMB;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The boot as the start runs it (GolfHost): Title scene, frames, taps, each in a fresh data folder.
public class BootTests
{
    /// <summary>
    /// A new folder per call, so no saved data from one test reaches another.
    /// </summary>
    static string NewDataFolder() { return Path.Combine(Path.GetTempPath(), "golf-boot-" + Guid.NewGuid().ToString("N")); }

    [Fact]
    public void NewUserGoesFromTheTitleThroughTheTutorialToCharacterSelect()
    {
        GolfHost.NewWorld(NewDataFolder());

        Assert.Equal("CharacterSelect", GolfHost.Boot(1200));
        Assert.True(Singleton<Game>.Instance.SystemData.FirstStartUp);
        Assert.True(Singleton<NCMBEventManager>.Instance.IsPreparedNetwork());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UserPastTheFirstStartUpGoesFromTheTitleToTheMainMenu()
    {
        string data = NewDataFolder();
        GolfHost.NewWorld(data);
        // Builds the Title scene and runs one frame before Singleton<Game> is read, then saves the
        // cleared flags into the folder that the second world reuses.
        GolfHost.BuildTitleScene();
        Engine.Frame();
        Game game = Singleton<Game>.Instance;
        game.SystemData.FirstStartUp = false;
        game.SystemData.TutorialFlag = false;
        game.Save();

        GolfHost.NewWorld(data);
        Assert.Equal("MainMenu", GolfHost.Boot(1200));
        Assert.False(Singleton<Game>.Instance.SystemData.FirstStartUp);
        Assert.NotNull(GameObject.Find("mainMenuScreen"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ForcedUpdateOnTheBackendKeepsTheTitleBlockedWithItsUpdateDialog()
    {
        GolfHost.NewWorld(NewDataFolder());
        NCMBObject version = new NCMBObject("AppVersion");
        // One above the app's own version, which the boot treats as a forced update.
        version["ForcedUpdateVersion"] = Game.AppVersion + 1;
        version.SaveAsync();

        Assert.Equal("Title", GolfHost.Boot(600));
        Assert.NotNull(GameObject.Find("updateDialog"));
        Input.Tap(new Vector3(320f, 480f, 0f));
        Engine.Run(300);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.Null(UnityEngine.Object.FindObjectOfType<TitleTutorial>());
        Assert.Empty(Engine.Exceptions);
    }
}
