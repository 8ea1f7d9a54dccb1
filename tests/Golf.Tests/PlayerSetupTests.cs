using UnityEngine;
using UnityEngine.UI;
using Xunit;

// First start-up (CharacterSelect), the name rules of TextInput, experience and level, and the screens that show them
// (main menu, user info with its trophies, the hole's result with its experience gauge).
public class PlayerSetupTests
{
    static FirstStartUpChara StartCharacterSelect()
    {
        MenuScene.NewWorld();
        FirstStartUpChara first = null;
        Engine.Build(() => first = MenuScene.CharacterSelect());
        Engine.Run(2);
        return first;
    }

    static void Tap(GameObject root, string path)
    {
        root.transform.Find(path).GetComponent<tk2dButton>().Click();
    }

    [Fact]
    public void FirstStartUpSavesTheGolferAndNameThenStartsTheTutorial()
    {
        var first = StartCharacterSelect();
        var game = Singleton<Game>.Instance;
        Assert.True(game.SystemData.FirstStartUp);
        var root = first.gameObject;

        Tap(root, "MFNext");        // the girl
        Tap(root, "hairTypeNext");  // the second hair
        Tap(root, "CommentUI/NextButton");
        Engine.Frame();
        var nameScreen = root.transform.Find("NameScreen").gameObject;
        Assert.True(nameScreen.activeSelf);
        nameScreen.GetComponentInChildren<InputField>().text = "Hanako";
        Tap(root, "NameScreen/OkButton");
        Engine.Run(60);

        Assert.Empty(Engine.Exceptions);
        Assert.False(nameScreen.activeSelf);
        Assert.Equal(GameModes.Tutorial, game.GameMode);
        Assert.StartsWith("hole", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        var saved = new SaveData();
        saved.Load();
        Assert.False(saved.systemData.FirstStartUp);
        Assert.Equal("Hanako", saved.playerData.Name);
        Assert.Equal((int)Player.Gender.Girl, saved.playerData.CurrentUseCharacterGender);
        Assert.Equal(1, saved.ownedItemsData.GetCurrentWearParts(Player.Gender.Girl)[(int)ItemTypes.HAIR]);
    }

    [Theory]
    [InlineData("ばかもの")]   // an NG word inside the name
    [InlineData("a b")]        // a space
    [InlineData("ｱｲｳ")]        // half-width kana
    public void FirstStartUpRefusesABadNameAndStaysOnTheScreen(string bad)
    {
        var first = StartCharacterSelect();
        var game = Singleton<Game>.Instance;
        string before = game.PlayerData.Name;
        var root = first.gameObject;
        Tap(root, "CommentUI/NextButton");
        Engine.Frame();
        root.transform.Find("NameScreen").GetComponentInChildren<InputField>().text = bad;
        Tap(root, "NameScreen/OkButton");
        Engine.Run(2);

        Assert.Equal(before, game.PlayerData.Name);
        Assert.True(game.SystemData.FirstStartUp);
        Assert.True(root.transform.Find("ErrorPopUp").gameObject.activeSelf);
    }

    // The profile's name field: the keyboard opens on a tap (DispKeyboard) and its text is checked when done.
    static string Rename(TextInput input, string typed)
    {
        input.SendMessage("DispKeyboard");
        TouchScreenKeyboard.lastOpened.text = typed;
        TouchScreenKeyboard.lastOpened.done = true;
        Engine.Frame();
        return Singleton<Game>.Instance.PlayerData.Name;
    }

    [Fact]
    public void RenameKeepsAGoodNameCutToLengthAndRefusesNgWordsAndEmpty()
    {
        MenuScene.NewWorld();
        TextInput input = null;
        PopUp error = null;
        Engine.Build(() =>
        {
            var root = MenuScene.Go("NameInput");
            input = root.AddComponent<TextInput>();
            MenuScene.Set(input, "nameText", MenuScene.Add<Text>(root, "Name"));
            MenuScene.Set(input, "autoTextSetter", MenuScene.Add<AutoTextSetter>(root, "ErrorText"));
            error = MenuScene.Add<PopUp>(root, "ErrorPopUp");
            error.gameObject.SetActive(false);
            MenuScene.Set(input, "errorPopUp", error);
            MenuScene.Serialized(input);
        });
        Engine.Frame();

        Assert.Equal("Taro", Rename(input, "Taro"));
        Assert.Equal("alexander1", Rename(input, "alexander12"));
        Assert.Equal("たろうさんで", Rename(input, "たろうさんです"));
        Assert.False(error.gameObject.activeSelf);

        Assert.Equal("たろうさんで", Rename(input, "BigShitter"));
        Engine.Frame();
        Assert.True(error.gameObject.activeSelf);
        Assert.Equal("たろうさんで", Rename(input, ""));
        Assert.Equal("たろうさんで", Singleton<Game>.Instance.PlayerData.Name);
    }

    [Fact]
    public void ExperiencePastALevelThresholdRaisesTheLevelAndGivesAbilityPoints()
    {
        MenuScene.NewWorld();
        var data = Singleton<Game>.Instance.PlayerData;
        var reward = Utility.FindRewardInfoDataTable();
        int birdie = reward.CalcExp(ComputeScore.Scores.BIRDIE, 45);
        int bogey = reward.CalcExp(ComputeScore.Scores.BOGEY, 10);
        Assert.True(birdie > bogey && bogey > 0);

        int lv = data.Lv, stack = data.StackAbility, gained = 0;
        while (!data.ExpConfirmation(birdie))
        {
            data.AddExp(birdie);
            gained += birdie;
            Assert.Equal(lv, data.Lv);
        }
        Assert.Equal(lv + 1, data.displayWorkLv);
        data.AddExp(birdie);
        Assert.Equal(lv + 1, data.Lv);
        Assert.Equal(stack + SaveData.PlayerData.AbilityPerLevel, data.StackAbility);
        Assert.True(gained < SaveData.PlayerData.ExpPerLevel && gained + birdie >= SaveData.PlayerData.ExpPerLevel);

        // Level 10 is the first title rank past the lowest.
        Assert.False(TitleNameRankHelper.IsRankUp());
        int toLv10 = (10 - 1) * SaveData.PlayerData.ExpPerLevel - data.Exp;
        Assert.True(data.ExpConfirmation(toLv10));
        Assert.True(TitleNameRankHelper.IsRankUp());
        data.AddExp(toLv10);
        data.UpdateTitleNameRankUp();
        Assert.Equal(10, data.Lv);
        Assert.Equal(SaveData.PlayerData.TitleNameRank.BeginnerRankB, data.GetTitleRank());
    }

    [Fact]
    public void ProfileGetsAnIdAndShowsLevelAndRankAndSpendsPoints()
    {
        var game = MenuScene.NewWorld();
        game.PlayerData.ExpConfirmation(9 * SaveData.PlayerData.ExpPerLevel);
        game.PlayerData.AddExp(9 * SaveData.PlayerData.ExpPerLevel);
        game.PlayerData.UpdateTitleNameRankUp();
        ProfileScreen profile = null;
        Engine.Build(() => profile = MenuScene.Profile());
        Engine.Frame();

        profile.Open();
        Engine.Frame();
        string id = game.PlayerData.LocalProfileId;
        Assert.Matches("^[0-9A-Za-z]{8}$", id);
        Assert.NotEqual("00000000", id);
        var saved = new SaveData();
        saved.Load();
        Assert.Equal(id, saved.playerData.LocalProfileId);
        var shown = profile.transform;
        Assert.Equal(id, shown.Find("ProfileIDDisplay").GetComponent<Text>().text);
        Assert.Equal("10", shown.Find("numberLevel").GetComponent<Text>().text);
        Assert.Equal(game.RankTitle[(int)SaveData.PlayerData.TitleNameRank.BeginnerRankB, (int)Game.LanguageIndex.Japanese],
            shown.Find("m_TitleRank").GetComponent<Text>().text);

        int stack = game.PlayerData.StackAbility;
        profile.OnPlusImpactButtonDown();
        profile.OnPlusImpactButtonDown();
        profile.OnMinusImpactButtonDown();
        profile.OnDecideButtonDown();
        Assert.Equal(1, game.PlayerData.AbilityImpact);
        Assert.Equal(stack - 1, game.PlayerData.StackAbility);
        Engine.Frame();
        Assert.Equal((stack - 1).ToString(), shown.Find("numberStackAbilityPoint").GetComponent<Text>().text);
        Assert.Empty(Engine.Exceptions);
    }

    static string Label(Transform root, string path) { return root.Find(path).GetComponent<Text>().text; }
    static string Sprite(Transform root, string path) { return root.Find(path).GetComponent<tk2dSprite>().CurrentSprite.name; }

    [Fact]
    public void MainMenuShowsTheGolferWithNameLevelRankAndCoins()
    {
        var game = MenuScene.NewWorld();
        game.SystemData.FirstStartUp = game.SystemData.TutorialFlag = false;
        game.PlayerData.Name = "Taro";
        game.PlayerData.CurrentUseCharacterGender = (int)Player.Gender.Girl;
        game.PlayerData.ExpConfirmation(9 * SaveData.PlayerData.ExpPerLevel);
        game.PlayerData.AddExp(9 * SaveData.PlayerData.ExpPerLevel);
        game.PlayerData.UpdateTitleNameRankUp();
        game.PlayerMoney = 1234;
        var shown = MenuScene.LoadMainMenu().transform;

        Assert.Equal("Taro", Label(shown, "TextUserName"));
        Assert.Equal("10", Label(shown, "TextLv"));
        Assert.Equal("1234", Label(shown, "TextCoin"));
        Assert.Equal(game.RankTitle[(int)SaveData.PlayerData.TitleNameRank.BeginnerRankB, (int)Game.LanguageIndex.Japanese], Label(shown, "m_TitleRankText"));
        Assert.Equal("medal_01", Sprite(shown, "m_MedalSprite"));
        Assert.True(shown.Find("shadowGirl").gameObject.activeSelf);
        Assert.False(shown.Find("shadowMan").gameObject.activeSelf);
        game.PlayerMoney -= 234;
        Engine.Frame();
        Assert.Equal("1000", Label(shown, "TextCoin"));
        Assert.Empty(Engine.Exceptions);
    }

    // Nothing in src sets Game.SelectProfile or opens this screen (its opener is not among the scripts): the test does.
    [Fact]
    public void UserInfoShowsTheSelectedProfileAndItsTrophies()
    {
        var game = MenuScene.NewWorld();
        var profile = new TournamentParams { RecordData = new TournamentParams.cRecordData(),
            StatusData = new TournamentParams.cStatusData(), TorophyData = new TournamentParams.cTorophyData() };
        profile.RecordData.name = "Rival";
        profile.RecordData.level = 23;
        profile.RecordData.medal = 3;
        profile.RecordData.averageScore = 999;   // no score yet
        profile.RecordData.longDrive = 2345;     // tenths of a yard
        profile.StatusData.equipSet = 1;
        int[] trophies = profile.TorophyData.torophyNum;
        trophies[0] = 10001;                     // gold, once
        trophies[1] = 20003;                     // silver, three times
        trophies[7] = 30012;                     // bronze, twelve times
        game.SelectProfile = profile;
        game.MatchPlayData.WhatGame = 3;
        game.MatchPlayData.WhatWins = 2;
        UserInfoScreen ui = null;
        Engine.Build(() => ui = MenuScene.UserInfo());

        ui.SetUserInfoScreenTab(UserInfoScreen.Tab.Profile);
        var shown = ui.transform;
        Assert.Equal("Rival", Label(shown, "profileName"));
        Assert.Equal("23", Label(shown, "profileLevel"));
        Assert.Equal(game.RankTitle[3, (int)Game.LanguageIndex.Japanese], Label(shown, "m_ProfileTitleRank"));
        Assert.Equal("medal_03", Sprite(shown, "m_ProfileMedalGUI"));
        Assert.Equal(Resources.Load<TextAsset>("Text/jp/clubset_name_1").text, Label(shown, "clubName"));
        Assert.Equal("-", Label(shown, "numberAverageScore"));
        Assert.Equal("234.5", Label(shown, "numberLongDrive"));
        Assert.Equal("1", Label(shown, "numberWhatLoose"));
        Assert.Equal("66.67", Label(shown, "numberWinsRate"));

        ui.OnPressTrophyTab();
        Assert.True(shown.Find("m_TrophyTab").gameObject.activeSelf);
        Assert.Equal("trophy_00_gold", Sprite(shown, "TrophyTab/Trophy0"));
        Assert.Equal("", Label(shown, "TrophyTab/Trophy0/Num"));
        Assert.Equal("trophy_01_silver", Sprite(shown, "TrophyTab/Trophy1"));
        Assert.Equal("×3", Label(shown, "TrophyTab/Trophy1/Num"));
        Assert.Equal("trophy_02_bronze", Sprite(shown, "TrophyTab/Trophy7"));
        Assert.Equal("×12", Label(shown, "TrophyTab/Trophy7/Num"));
        Assert.Equal("trophy_03_non", Sprite(shown, "TrophyTab/Trophy3"));
        Assert.Empty(Engine.Exceptions);
    }

    // A birdie that takes the experience past the level: the hole's result shows the new level and its points, then
    // counts the experience on from the old value within the level, and the gauge follows the count.
    [Fact]
    public void HoleResultShowsTheLevelUpAndRunsTheExperienceGauge()
    {
        HoleScene.NewWorld();
        HoleScene.BuildGame();
        var stage = HoleScene.Build(GameModes.Practice);
        var game = Singleton<Game>.Instance;
        var manager = Singleton<ResultGUIManager>.Instance;
        ResultWindow final = null;
        Engine.Build(() =>
        {
            MenuScene.Set(manager, "resultWindow", MenuScene.Result("ResultWindow"));
            MenuScene.Set(manager, "finalResultWindow", final = MenuScene.Result("FinalResultWindow"));
        });
        game.PlayerData.AddExp(95);
        stage.PlayerPlayer.ShotCount = 3;
        stage.PlayerPlayer.StageClear(0f);
        Assert.True(Engine.RunUntil(() => GameObject.Find("snapShotGUI") != null, 900));
        Singleton<InGameGUIManager>.Instance.SendMessage("OnPressOkButton");
        Assert.True(Engine.RunUntil(() => game.PlayerData.Lv == 2, 60));

        int gain = Utility.FindRewardInfoDataTable().CalcExp(ComputeScore.Scores.BIRDIE, game.GoodPlayPointoneHole);
        var shown = final.transform;
        Assert.Equal("2", Label(shown, "lvNum0"));
        Assert.Equal("2", Label(shown, "popUpLv"));
        Assert.Equal(SaveData.PlayerData.AbilityPerLevel.ToString(), Label(shown, "popUpSt"));
        Assert.Equal(gain.ToString(), Label(shown, "getExpNum0"));
        Assert.Equal("95", Label(shown, "nowExpNum0"));
        Assert.Equal(0.95f, shown.Find("ExpGauge").localScale.x, 3);

        final.Open();   // as the scorecard's close does in practice (no scorecard here)
        Engine.Run(20);
        int within = 95 + gain - SaveData.PlayerData.ExpPerLevel;
        Assert.Equal(within.ToString(), Label(shown, "nowExpNum0"));
        Assert.Equal(within / 100f, shown.Find("ExpGauge").localScale.x, 3);
        var levelUp = shown.Find("lvUpDialog");
        Assert.True(levelUp.gameObject.activeSelf);
        levelUp.GetComponent<PopUpDual>().Close();
        Assert.True(shown.Find("StatusEdit").gameObject.activeSelf);
        Assert.Equal(SaveData.PlayerData.AbilityPerLevel.ToString(), Label(shown, "StatusEdit/numberStackAbilityPoint"));
        Assert.Empty(Engine.Exceptions);
    }
}
