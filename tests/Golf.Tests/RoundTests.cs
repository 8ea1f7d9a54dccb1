using UnityEngine;
using Xunit;

public class RoundTests
{
    static StageFlowBase Hole()
    {
        HoleScene.NewWorld();
        HoleScene.BuildGame();
        return HoleScene.Build(GameModes.Practice);
    }

    // The item tab opens the use window for an owned item; using it takes one from the owned count and gives its effect
    // (Power Up: the next shot's force grows).
    [Fact]
    public void UsingAnOwnedItemTakesOneAndGivesItsEffect()
    {
        var stage = Hole();
        var owned = Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount;
        int powerUp = (int)SyouhiItem.Types.PowerUp;
        owned[powerUp] = 2;
        float before = stage.PlayerPlayer.player.CalcShotPowerUi(1f).magnitude;
        Object.FindObjectOfType<AddressItemWindow>().OnItemButtonPressed(powerUp);
        Object.FindObjectOfType<ItemWindow.UseWindow>().SendMessage("OnUseButtonPressed");
        Assert.Equal(1, owned[powerUp]);
        Assert.True(stage.PlayerPlayer.player.PowerUpFlg);
        Assert.Equal(before * 1.1f, stage.PlayerPlayer.player.CalcShotPowerUi(1f).magnitude, 3);
        Assert.Null(Object.FindObjectOfType<ItemWindow.UseWindow>());
        Assert.Empty(Engine.Exceptions);
    }

    // With none owned the tab offers the buy window; buying with coins adds the product's set, takes its price and opens
    // the bought item's use window; short of coins the purchase is refused.
    [Fact]
    public void WithNoneOwnedTheItemWindowOffersToBuy()
    {
        Hole();
        var game = Singleton<Game>.Instance;
        int powerUp = (int)SyouhiItem.Types.PowerUp;
        game.OwnedItemsData.OwnedSyouhiItemsCount[powerUp] = 0;
        game.PlayerMoney = 350;
        Object.FindObjectOfType<AddressItemWindow>().OnItemButtonPressed(powerUp);
        Assert.Null(Object.FindObjectOfType<ItemWindow.UseWindow>());
        var table = Object.FindObjectOfType<SyouhiItemProductTable>();
        var product = table.ProductTable[powerUp];
        Object.FindObjectOfType<ItemWindow.BuyWindow>().SendMessage("OnYesButtonPressed");
        Assert.Equal(product.count, game.OwnedItemsData.OwnedSyouhiItemsCount[powerUp]);
        Assert.Equal(350 - product.price, game.PlayerMoney);
        var use = Object.FindObjectOfType<ItemWindow.UseWindow>();
        Assert.Equal(table.ItemInfoTable[powerUp].name, ((UnityEngine.UI.Text)HoleScene.Get(use, "itemNameText")).text);
        Assert.False(Object.FindObjectOfType<ItemWindow.Manager>().BuyItem(product));
        Assert.Empty(Engine.Exceptions);
    }

    // The par-4 first hole with the cup 30 m out: the tee shot stops on the green, where the idle takes the putter; the
    // putt drops into the cup (Ball's cup-in), and the hole ends in 2 strokes, which the game scores an eagle. After the
    // snapshot's OK the practice result adds the table's eagle coins and experience to the player and keeps the hole's
    // best score (-2 against par); then the result's continue button to the next hole, where the pause shows the first
    // hole's score on the scorecard.
    [Fact]
    public void PracticeHolePuttedInForTwoOnParFourIsEagleAndPaysTheTableReward()
    {
        HoleScene.NewWorld();
        HoleScene.BuildGame();
        HoleScene.CupZ = 30;
        var stage = HoleScene.Build(GameModes.Practice);
        var game = Singleton<Game>.Instance;
        var pk = stage.PlayerPlayer;
        int money = game.PlayerMoney, exp = game.PlayerData.Exp;
        ShotTests.Swing(pk, true);
        ShotTests.Swing(pk, true, 0f, 2);
        Assert.Equal(Club.Type.Patter, pk.clubSelecter.CurrentClubType);
        Assert.True(Engine.RunUntil(() => pk.IsStageClear, 1500));
        Assert.True(pk.ball.IsCupIn);
        Assert.Equal(2, pk.ShotCount);
        Assert.Equal(ComputeScore.Scores.EAGLE, pk.score);
        Assert.True(Engine.RunUntil(() => GameObject.Find("snapShotGUI") != null, 900));
        Singleton<InGameGUIManager>.Instance.SendMessage("OnPressOkButton");
        Engine.Run(10);
        var table = Utility.FindRewardInfoDataTable();
        Assert.Equal(money + table.GetRewardCoin(ComputeScore.Scores.EAGLE, 2), game.PlayerMoney);
        Assert.Equal(exp + table.CalcExp(ComputeScore.Scores.EAGLE, game.GoodPlayPointoneHole), game.PlayerData.Exp);
        Assert.Equal(-2, game.StageData.GetStageClearInfos(0)[0].SinglePlayClearScore);
        Singleton<ResultGUIManager>.Instance.SendMessage("OnContinueButtonPressed");
        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<StageFlowBase>() != null && Object.FindObjectOfType<StageFlowBase>() != stage, 900));
        Assert.Equal(1, game.CurrentHoleIndex);
        Assert.Equal(Utility.FindYardTable().GetCourseInfos(0)[1].SceneName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Paused there (the pause button's ShowPauseMenu): the practice scorecard shows the first hole's strokes and score.
        var card = (PracticeScorecard)HoleScene.Get(Singleton<ScoreCardManager>.Instance, "practiceScorecard");
        Singleton<InGameGUIManager>.Instance.ShowPauseMenu();
        Assert.True(card.gameObject.activeSelf);
        var row = ((PracticeScore[])HoleScene.Get(card, "practiceScore"))[0];
        string Shown(string counter) { return ((Component)HoleScene.Get(row, counter)).GetComponent<UnityEngine.UI.Text>().text; }
        Assert.Equal(new[] { "1", "4", "2", "-2" }, new[] { Shown("holeNum"), Shown("parNum"), Shown("strokeNum"), Shown("scoreNum") });
        Assert.Empty(Engine.Exceptions);
    }

    // A retry before the tee shot gives back the items used on the hole (Game.GotoRetry) and reloads the hole.
    [Fact]
    public void RetryBeforeTheTeeShotReturnsUsedItems()
    {
        HoleScene.NewWorld();
        HoleScene.BuildGame();
        var game = Singleton<Game>.Instance;
        int powerUp = (int)SyouhiItem.Types.PowerUp;
        game.OwnedItemsData.OwnedSyouhiItemsCount[powerUp] = 2;
        var first = HoleScene.Build(GameModes.Practice);
        Object.FindObjectOfType<AddressItemWindow>().OnItemButtonPressed(powerUp);
        Object.FindObjectOfType<ItemWindow.UseWindow>().SendMessage("OnUseButtonPressed");
        Assert.Equal(1, game.OwnedItemsData.OwnedSyouhiItemsCount[powerUp]);
        Assert.Equal(2, game.stackOwnedSyouhiItemsCount[powerUp]);
        game.GotoRetry();
        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<StageFlowBase>() != null && Object.FindObjectOfType<StageFlowBase>() != first, 900));
        Assert.Equal(1, game.RetryCount);
        Assert.Equal(2, game.OwnedItemsData.OwnedSyouhiItemsCount[powerUp]);
        Assert.Empty(Engine.Exceptions);
    }

    // Retiring from a practice hole after the tee shot (the pause menu's quit, then yes): the mode's retire message is
    // asked, then the stamina the shot spent is given back and the menu opens on the single-play screen.
    [Fact]
    public void RetireFromAPracticeHoleRestoresStaminaAndReturnsToSinglePlay()
    {
        var stage = Hole();
        var game = Singleton<Game>.Instance;
        ShotTests.Swing(stage.PlayerPlayer, false);
        float max = stage.ComputeStaminaMax();
        Assert.True(game.CurrentStaminaPoint < max);
        var gui = Singleton<InGameGUIManager>.Instance;
        gui.SendMessage("OnQuitButtonPressed");
        Assert.True(gui.m_AbsenceGUI.activeSelf);
        Assert.Equal(((TextAsset)Resources.Load("Text/jp/Absence_Practice")).text, gui.m_RetireText.text);
        gui.SendMessage("RetireButtonYesPressed");
        Assert.True(Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainMenu", 900));
        Assert.Equal(max, game.CurrentStaminaPoint);
        Assert.Equal(Screens.SinglePlay, game.ScreenTransitionHistory.Peek().screen);
        Assert.NotNull(Utility.FindModeInfoTable());   // the menu's Game copy made the tables the hole scene took with it
        Assert.Empty(Engine.Exceptions);
    }
}
