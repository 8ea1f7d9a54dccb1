using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    static object Field(object o, string name) { return HoleScene.Get(o, name); }

    // A player who has not played the tutorial is sent from the menu into the tutorial hole with the club and ball set
    // aside; its windows step on with the next button, its skip asks to quit, and yes closes it: the kit and items
    // come back, the flag is saved, and all of it is still so after a restart.
    [Fact]
    public void TutorialStepsOnAndItsSkipRestoresTheKitAndSavesTheFlagForARestart()
    {
        string device;
        Game game = SettingsScene.TutorialHole(out device);
        game.SystemData.FirstStartUp = false;
        int[] wear = game.OwnedItemsData.GetCurrentWearParts(Player.Gender.Man);
        wear[0] = 3;
        wear[1] = 2;
        game.OwnedItemsData.OwnedSyouhiItemsCount[0] = 5;

        game.LoadMenuScene();
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "hole001", 300));
        Assert.Equal(GameModes.Tutorial, game.GameMode);
        Assert.Equal(0, wear[0]);
        Assert.Equal(0, wear[1]);
        TutorialManager tutorial = Singleton<TutorialDirectionManager>.Instance.GetStageTutorialManager();
        Assert.True(Engine.RunUntil(() => tutorial.tutorialStartFlag, 900));   // the game-start banner hands over
        Assert.Equal(2, game.OwnedItemsData.OwnedSyouhiItemsCount[0]);          // the tutorial's own items

        // Steps 1-4 show type A's sub frames in turn, step 5 the type B window, step 6 its first finger.
        object typeA = Field(tutorial, "typeA"), typeB = Field(tutorial, "typeB");
        var subs = (System.Array)Field(typeA, "sub");
        for (int step = 1; step <= 6; step++)
        {
            Assert.True(Engine.RunUntil(() => !(bool)Field(tutorial, "pushWaitCountFlag"), 120));
            ((tk2dButton)Field(tutorial, "nowNextButton")).Click();
            Assert.Equal(step, Field(tutorial, "eventCount"));
            if (step <= 4)
            {
                for (int i = 0; i < 4; i++) Assert.Equal(i == step - 1, ((GameObject)Field(subs.GetValue(i), "sub")).activeSelf);
                Assert.True(((GameObject)Field(typeA, "type")).activeSelf);
            }
        }
        Assert.True(((GameObject)Field(typeB, "type")).activeSelf);
        Assert.False(((GameObject)Field(typeA, "type")).activeSelf);
        Assert.True(((GameObject[])Field(typeB, "finger"))[0].activeSelf);

        ((tk2dButton)Field(typeB, "skipButton")).Click();
        Assert.True(((GameObject)Field(tutorial, "logDisplay")).activeSelf);
        Assert.Equal("チュートリアルをやめますか？", ((Text)Field(tutorial, "logText")).text.Trim());
        tutorial.SendMessage("YesPressed");
        Assert.Equal(3, wear[0]);
        Assert.Equal(2, wear[1]);
        Assert.Equal(5, game.OwnedItemsData.OwnedSyouhiItemsCount[0]);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 300));
        Assert.Empty(Engine.Exceptions);

        game = SettingsScene.Boot(device);
        wear = game.OwnedItemsData.GetCurrentWearParts(Player.Gender.Man);
        Assert.False(game.SystemData.TutorialFlag);
        Assert.Equal(3, wear[0]);
        Assert.Equal(2, wear[1]);
        Assert.Equal(5, game.OwnedItemsData.OwnedSyouhiItemsCount[0]);
    }
}
