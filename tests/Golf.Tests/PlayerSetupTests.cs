using UnityEngine;
using UnityEngine.UI;
using Xunit;

// First start-up (CharacterSelect), the name rules of TextInput, experience and level.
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
}
