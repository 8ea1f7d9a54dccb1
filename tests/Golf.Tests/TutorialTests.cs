using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void TutorialSetsTheKitAsideAndItsCloseRestoresItAndSavesTheFlag()
    {
        string device = SettingsScene.NewDevice();
        Game game = SettingsScene.Boot(device);
        game.SystemData.FirstStartUp = false;   // the character is made; the tutorial is still to play
        int[] wear = game.OwnedItemsData.GetCurrentWearParts(Player.Gender.Man);
        wear[0] = 3;
        wear[1] = 2;
        game.OwnedItemsData.OwnedSyouhiItemsCount[0] = 5;
        TutorialDirectionManager direction = Singleton<TutorialDirectionManager>.Instance;
        TutorialManager tutorial = null;

        // The title's tap leads to the menu, which a player who has not played the tutorial is sent through.
        game.LoadMenuScene();
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "hole001", 300));
        Assert.Equal(GameModes.Tutorial, game.GameMode);
        Assert.Equal(0, wear[0]);
        Assert.Equal(0, wear[1]);

        // The hole's stage flow hands the tutorial over; the tutorial's items are used up in play.
        Engine.Build(() =>
        {
            var go = new GameObject("Tutorial");
            go.SetActive(false);
            tutorial = go.AddComponent<TutorialManager>();
            tutorial.closeButton = SettingsScene.Add<tk2dButton>("close", go.transform);
        });
        direction.SetStageTutorialManager(tutorial);
        game.OwnedItemsData.OwnedSyouhiItemsCount[0] = 0;
        tutorial.Close();
        Assert.Equal(3, wear[0]);
        Assert.Equal(2, wear[1]);
        Assert.Equal(5, game.OwnedItemsData.OwnedSyouhiItemsCount[0]);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 300));

        game = SettingsScene.Boot(device);
        Assert.False(game.SystemData.TutorialFlag);
        Assert.Empty(Engine.Exceptions);
    }
}
