/*
 * Drive the menu and hole scenes through the test builders (MenuScene, HoleScene, TournamentScene)
 * and the frame runner (Engine), then check three things: the Game singleton's data, the save read
 * back from storage, and the text and sprites on screen. Each test begins with NewWorld so no
 * singleton carries state over from an earlier test. Game data is set before a screen is built or
 * opened, because the asserts expect the screen to show those values. Engine.Run, Frame and
 * RunUntil advance frames between a click and its check, and most tests end by asserting
 * Engine.Exceptions is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// First start-up (CharacterSelect), the name rules of TextInput, experience and level, and the screens that show them
// (main menu, the leaderboard and a golfer's profile from it, the hole's result with its experience gauge).
public class PlayerSetupTests
{
    /// <summary>
    /// Runs two frames after building the character select screen, so the tests tap a screen that
    /// has already gone through its first updates.
    /// </summary>
    static FirstStartUpChara StartCharacterSelect()
    {
        MenuScene.NewWorld();
        FirstStartUpChara first = null;
        Engine.Build(() => first = MenuScene.CharacterSelect());
        Engine.Run(2);
        return first;
    }

    /// <summary>
    /// Transform.Find returns null on a wrong path, so a misspelt path fails here with a
    /// NullReferenceException rather than as a failed assert.
    /// </summary>
    static void Tap(GameObject root, string path)
    {
        root.transform.Find(path).GetComponent<tk2dButton>().Click();
    }

    [Fact]
    public void FirstStartUpSavesTheGolferAndNameThenStartsTheTutorial()
    {
        var first = StartCharacterSelect();
        var game = Singleton<Game>.Instance;
        // A fresh world starts with FirstStartUp set, which is what routes this screen to saving a
        // golfer and starting the tutorial.
        Assert.True(game.SystemData.FirstStartUp);
        var root = first.gameObject;

        Tap(root, "MFNext");        // the girl
        Tap(root, "hairTypeNext");  // the second hair
        // The frame after this tap lets the name screen become active before the test checks it.
        Tap(root, "CommentUI/NextButton");
        Engine.Frame();
        var nameScreen = root.transform.Find("NameScreen").gameObject;
        Assert.True(nameScreen.activeSelf);
        // The text is written straight into the InputField instead of being typed.
        nameScreen.GetComponentInChildren<InputField>().text = "Hanako";
        Tap(root, "NameScreen/OkButton");
        // Sixty frames give the OK button time to check the name, save, and load the tutorial's
        // hole scene.
        Engine.Run(60);

        Assert.Empty(Engine.Exceptions);
        Assert.False(nameScreen.activeSelf);
        Assert.Equal(GameModes.Tutorial, game.GameMode);
        Assert.StartsWith("hole", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // A new SaveData loaded from storage shows what was actually written, not just what the
        // in-memory Game holds.
        var saved = new SaveData();
        saved.Load();
        Assert.False(saved.systemData.FirstStartUp);
        Assert.Equal("Hanako", saved.playerData.Name);
        Assert.Equal((int)Player.Gender.Girl, saved.playerData.CurrentUseCharacterGender);
        // One tap of hairTypeNext from the start gives hair index 1.
        Assert.Equal(1, saved.ownedItemsData.GetCurrentWearParts(Player.Gender.Girl)[(int)ItemTypes.HAIR]);
    }

    [Theory]
    [InlineData("ばかもの")]   // an NG word inside the name
    [InlineData("a b")]        // a space
    [InlineData("ｱｲｳ")]        // half-width kana
    public void FirstStartUpRefusesABadNameAndStaysOnTheScreen(string bad)
    {
        // Each refused name must leave three things as they were: the stored name, the
        // FirstStartUp flag and the screen, with the error popup showing.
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
        // SendMessage calls DispKeyboard by name on the object's components. The test then fills
        // in the keyboard that call opened and marks it done, and one frame lets TextInput read
        // and check the text. The name returned is the one stored in Game, whether the input was
        // kept or refused.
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
        // The private fields of TextInput are wired by name. The error popup starts hidden, so its
        // becoming active is the sign of a refusal.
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

        // Cutting differs by script: the 11 Latin letters are cut to 10, while the 7 kana are cut
        // to 6.
        Assert.Equal("Taro", Rename(input, "Taro"));
        Assert.Equal("alexander1", Rename(input, "alexander12"));
        Assert.Equal("たろうさんで", Rename(input, "たろうさんです"));
        Assert.False(error.gameObject.activeSelf);

        // A refused name keeps the last good one. The extra frame lets the error popup show before
        // it is checked, and an empty entry is refused the same way.
        Assert.Equal("たろうさんで", Rename(input, "BigShitter"));
        Engine.Frame();
        Assert.True(error.gameObject.activeSelf);
        Assert.Equal("たろうさんで", Rename(input, ""));
        Assert.Equal("たろうさんで", Singleton<Game>.Instance.PlayerData.Name);
    }

    [Fact]
    public void ProfileGetsAnIdAndShowsLevelAndRankAndSpendsPoints()
    {
        var game = MenuScene.NewWorld();
        // Confirming and adding nine levels' worth of experience takes the golfer from level 1 to
        // the 10 the screen must show. The rank update then sets the BeginnerRankB title.
        game.PlayerData.ExpConfirmation(9 * SaveData.PlayerData.ExpPerLevel);
        game.PlayerData.AddExp(9 * SaveData.PlayerData.ExpPerLevel);
        game.PlayerData.UpdateTitleNameRankUp();
        ProfileScreen profile = null;
        Engine.Build(() => profile = MenuScene.Profile());
        Engine.Frame();

        profile.Open();
        Engine.Frame();
        // The id is given on opening, must be eight letters or digits and not all zeros, and is
        // saved at once.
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

        // Two plus taps and one minus tap put a net single point into impact. Decide commits it,
        // so the stack falls by exactly 1, and the label shows the new stack after a frame.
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
        // Both flags are cleared before the menu loads, so it opens as for a returning player.
        game.SystemData.FirstStartUp = game.SystemData.TutorialFlag = false;
        game.PlayerData.Name = "Taro";
        game.PlayerData.CurrentUseCharacterGender = (int)Player.Gender.Girl;
        game.PlayerData.ExpConfirmation(9 * SaveData.PlayerData.ExpPerLevel);
        game.PlayerData.AddExp(9 * SaveData.PlayerData.ExpPerLevel);
        game.PlayerData.UpdateTitleNameRankUp();
        // Taking 234 from 1234 leaves 1000, and one frame is enough for the coin label to follow
        // without rebuilding the menu.
        game.PlayerMoney = 1234;
        var shown = MenuScene.LoadMainMenu().transform;

        Assert.Equal("Taro", Label(shown, "TextUserName"));
        Assert.Equal("10", Label(shown, "TextLv"));
        Assert.Equal("1234", Label(shown, "TextCoin"));
        Assert.Equal(game.RankTitle[(int)SaveData.PlayerData.TitleNameRank.BeginnerRankB, (int)Game.LanguageIndex.Japanese], Label(shown, "m_TitleRankText"));
        Assert.Equal("medal_01", Sprite(shown, "m_MedalSprite"));
        // The golfer is set to the girl, so only her silhouette object is active.
        Assert.True(shown.Find("shadowGirl").gameObject.activeSelf);
        Assert.False(shown.Find("shadowMan").gameObject.activeSelf);
        game.PlayerMoney -= 234;
        Engine.Frame();
        Assert.Equal("1000", Label(shown, "TextCoin"));
        Assert.Empty(Engine.Exceptions);
    }

    // The player sends a profile as each of three golfers (the game's own sender) in the event's second week; one
    // more, sent in the first week, stands in the backend. The main menu's leaderboard lists the best-score course (fewest strokes first) and the
    // eagles (most first) from there, the weekly switch only this week's, and a row opens that golfer's profile; with
    // nothing in the backend the rows are empty. Its back button closes it and gives the menu its buttons back.
    [Fact]
    public void LeaderboardListsTheBackendsGolfersAndARowOpensTheirProfile()
    {
        var game = MenuScene.NewWorld();
        game.SystemData.FirstStartUp = game.SystemData.TutorialFlag = false;
        TournamentScene.Backend("Event", "StartDate", TournamentScene.DateKey(8), "LastDay", 30, "State", 0);   // week 1
        var screen = MenuScene.LoadMainMenu();
        var ncmb = Singleton<NCMBEventManager>.Instance;
        var menu = Object.FindObjectOfType<MainMenuManager>();
        var board = menu.GetComponentInChildren<LeaderboardScreen>(true);
        var best = board.transform.Find("BESTSCORE_RANK");
        // The collider on the menu's leaderboard button shows whether the menu's buttons are live.
        // It turns off while the board is open and back on after the board's back button.
        var open = MenuScene.Button(screen.gameObject, "LeaderboardButton", menu.gameObject, "OnLeaderBoardButtonPressed").gameObject.AddComponent<BoxCollider>();
        open.GetComponent<tk2dButton>().Click();
        Assert.False(open.enabled);
        Assert.True(Engine.RunUntil(() => best.gameObject.activeSelf, 300));
        Engine.Frame();
        // With nothing in the backend the first row's name is blank and the player's own rank
        // reads "-".
        Assert.Equal("", Label(best, "m_PlayerName0"));
        Assert.Equal("-", Label(best, "m_MyRanking"));

        Assert.Equal(8, ncmb.EventCourseDay);
        TournamentScene.Backend("Profile", "Name", "Cho", "BestScoreCourse0In", 30, "EagleNum", 20, "Week", 0);
        game.OwnedItemsData.GirlCurrentWearParts[(int)ItemTypes.HATS] = 0;   // the boy wears no hat
        // ProfileId is cleared before each send, so each of the three sends leaves its own row, as
        // the four-row list shows. Exp is (eagles + 20) levels' worth; for the golfer with 9
        // eagles that is 29 levels' worth, which gives the level 30 checked on the profile. Each
        // send is awaited until the backend connection is idle.
        foreach (var (name, score, eagles) in new[] { ("Ben", 35, 9), ("Aki", 38, 5), ("Me", 40, 1) })
        {
            game.PlayerData.Name = name;
            game.PlayerData.CurrentUseCharacterGender = (int)(name == "Ben" ? Player.Gender.Girl : Player.Gender.Man);
            game.PlayerData.Exp = (eagles + 20) * SaveData.PlayerData.ExpPerLevel;
            game.PlayerData.titleNameRank = (SaveData.PlayerData.TitleNameRank)3;
            game.PerformanceData.BestScoreCourse0In = score;
            game.PerformanceData.EagleNum = eagles;
            game.PerformanceData.LongDrive = 250.35f;
            game.TournamentData.silverTrophy[1] = 3;
            game.NiftyCloudData.ProfileId = null;
            ncmb.SetProfileData();
            Assert.True(Engine.RunUntil(() => !ncmb.IsAsyncConnecting(), 300));
        }
        // The board is reloaded through its tab button so it picks up the rows just sent.
        var tabs = (GameObject[])MenuScene.Get(board, "tabButtons");
        tabs[(int)LeaderboardScreen.SCREEN.BESTSCORE_RANK].GetComponent<tk2dButton>().Click();
        Assert.True(Engine.RunUntil(() => best.gameObject.activeSelf, 300));
        Engine.Frame();
        // The fifth row has no golfer, so joining its empty name and empty score with a space
        // gives " ". The player's 40 strokes is the fourth best, so its rank reads 4.
        Assert.Equal(new[] { "Cho 30", "Ben 35", "Aki 38", "Me 40", " " }, Rows(best, 5));
        Assert.Equal("4", Label(best, "m_MyRanking"));

        var eagle = board.transform.Find("TOTALEAGLE_RANK");
        tabs[(int)LeaderboardScreen.SCREEN.TOTALEAGLE_RANK].GetComponent<tk2dButton>().Click();
        Assert.True(Engine.RunUntil(() => eagle.gameObject.activeSelf, 300));
        Assert.Equal(new[] { "Cho 20", "Ben 9", "Aki 5", "Me 1", " " }, Rows(eagle, 5));
        // The weekly view drops the profile sent in week 0, leaving three rows, with the player
        // third on 1 eagle.
        Tap(board.gameObject, "WeeklyButton");
        Assert.True(Engine.RunUntil(() => eagle.gameObject.activeSelf, 300));
        Engine.Frame();
        Assert.Equal(new[] { "Ben 9", "Aki 5", "Me 1", " " }, Rows(eagle, 4));
        Assert.Equal("3", Label(eagle, "m_MyRanking"));

        // The first row's arrow opens that golfer's profile and hides the list.
        Tap(eagle.gameObject, "arrowObject0");
        var shown = ((UserInfoScreen)MenuScene.Get(board, "userInfoScreen")).transform;
        Assert.True(Engine.RunUntil(() => shown.gameObject.activeSelf, 300));
        Assert.False(eagle.gameObject.activeSelf);
        Assert.Equal("Ben", Label(shown, "profileName"));
        Assert.Equal("30", Label(shown, "profileLevel"));
        Assert.Equal(game.RankTitle[3, (int)Game.LanguageIndex.Japanese], Label(shown, "m_ProfileTitleRank"));
        Assert.Equal("medal_03", Sprite(shown, "m_ProfileMedalGUI"));
        Assert.Equal(Resources.Load<TextAsset>("Text/jp/clubset_name_0").text, Label(shown, "clubName"));
        // The long drive of 250.35 is shown to one decimal place, as 250.4.
        Assert.Equal("250.4", Label(shown, "numberLongDrive"));
        var girl = ((Player)MenuScene.Get(shown.GetComponent<UserInfoScreen>(), "m_GirlDisplayCharacter")).GetComponentInChildren<PlayerModelCustom>();
        Assert.Equal(game.ItemInfoTable_.GetItemInfoTables(Player.Gender.Girl)[(int)ItemTypes.HATS][0].modelIndex, MenuScene.Get(girl, "hatNum"));
        shown.GetComponent<UserInfoScreen>().OnPressTrophyTab();
        // The count of 3 stored in silverTrophy[1] before sending shows on Trophy1 as a silver
        // sprite with ×3, while Trophy3 shows as not won.
        Assert.Equal("trophy_01_silver", Sprite(shown, "TrophyTab/Trophy1"));
        Assert.Equal("×3", Label(shown, "TrophyTab/Trophy1/Num"));
        Assert.Equal("trophy_03_non", Sprite(shown, "TrophyTab/Trophy3"));
        // The profile's back button returns to the list, and the board's back button closes the
        // board and turns the menu button back on.
        Tap(shown.gameObject, "BackButton");
        Assert.True(eagle.gameObject.activeSelf);
        Assert.False(shown.gameObject.activeSelf);
        Tap(board.gameObject, "BackButton");
        Assert.False(board.gameObject.activeSelf);
        Assert.True(open.enabled);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Each row's text is its name label and its score label joined by a space, so an empty row
    /// reads " ".
    /// </summary>
    static string[] Rows(Transform list, int count)
    {
        var rows = new string[count];
        for (int i = 0; i < count; i++) rows[i] = Label(list, "m_PlayerName" + i) + " " + Label(list, "m_Score0" + i);
        return rows;
    }

    // A birdie that takes the experience past the level: the hole's result shows the new level and its points, then
    // counts the experience on from the old value within the level, and the gauge follows the count.
    [Fact]
    public void HoleResultShowsTheLevelUpAndRunsTheExperienceGauge()
    {
        // A practice hole is built, and the result manager's two windows are replaced with built
        // ones so the final window's labels can be read.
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
        // Starting at 95 experience, the old value shows as "95" and the gauge scale as 0.95, the
        // value within the level divided by 100.
        game.PlayerData.AddExp(95);
        stage.PlayerPlayer.ShotCount = 3;
        stage.PlayerPlayer.StageClear(0f);
        // The snapshot screen is awaited and its OK sent by message. The level reaching 2 shows
        // that the birdie's experience has been added.
        Assert.True(Engine.RunUntil(() => GameObject.Find("snapShotGUI") != null, 900));
        Singleton<InGameGUIManager>.Instance.SendMessage("OnPressOkButton");
        Assert.True(Engine.RunUntil(() => game.PlayerData.Lv == 2, 60));

        // The expected gain comes from the same reward table and good-play points the game uses,
        // so the test does not depend on the table's numbers.
        int gain = Utility.FindRewardInfoDataTable().CalcExp(ComputeScore.Scores.BIRDIE, game.GoodPlayPointoneHole);
        var shown = final.transform;
        Assert.Equal("2", Label(shown, "lvNum0"));
        Assert.Equal("2", Label(shown, "popUpLv"));
        Assert.Equal(SaveData.PlayerData.AbilityPerLevel.ToString(), Label(shown, "popUpSt"));
        Assert.Equal(gain.ToString(), Label(shown, "getExpNum0"));
        Assert.Equal("95", Label(shown, "nowExpNum0"));
        Assert.Equal(0.95f, shown.Find("ExpGauge").localScale.x, 3);

        // After Open and 20 frames the count stands at the experience within the new level. For
        // example, if the gain were 20 and a level took 100, that is 95 + 20 - 100 = 15, with the
        // gauge at 0.15.
        final.Open();   // as the scorecard's close does in practice (no scorecard here)
        Engine.Run(20);
        int within = 95 + gain - SaveData.PlayerData.ExpPerLevel;
        Assert.Equal(within.ToString(), Label(shown, "nowExpNum0"));
        Assert.Equal(within / 100f, shown.Find("ExpGauge").localScale.x, 3);
        var levelUp = shown.Find("lvUpDialog");
        Assert.True(levelUp.gameObject.activeSelf);
        // Closing the level-up popup opens the status editor, with the ability points that one new
        // level gives ready to spend.
        levelUp.GetComponent<PopUpDual>().Close();
        Assert.True(shown.Find("StatusEdit").gameObject.activeSelf);
        Assert.Equal(SaveData.PlayerData.AbilityPerLevel.ToString(), Label(shown, "StatusEdit/numberStackAbilityPoint"));
        Assert.Empty(Engine.Exceptions);
    }
}
