/*
 * Tests of volume, sound switches, help, migration, download, house ads and language. Each boots
 * the game on a fresh device folder through SettingsScene.Boot, builds its screen objects inside
 * Engine.Build, then drives them by SendMessage, tk2dButton clicks or direct calls and checks
 * Game, SoundManager and the shown texts. Tests that check what persists boot a second time on the
 * same folder, so only values saved to that folder can pass. Tests that switch to English set
 * Japanese back before they end.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    // A volume bar of the options screen: a button holding VolumeController, its bar and cursor sprites.
    static VolumeController Bar(VolumeController.VolumeType type)
    {
        var go = new GameObject(type + "Bar");
        go.AddComponent<tk2dButton>();
        VolumeController bar = go.AddComponent<VolumeController>();
        // The controller's private fields are set by name through GolfHost.Set, so renaming
        // volumeType, barSprite or cursorSprite in VolumeController breaks this helper.
        GolfHost.Set(bar, "volumeType", type);
        GolfHost.Set(bar, "barSprite", SettingsScene.Add<tk2dSprite>("bar", go.transform));
        GolfHost.Set(bar, "cursorSprite", GolfHost.Blank("cursor", true, go.transform));
        return bar;
    }

    // Touches the bar at screen x and lets go.
    static void Touch(VolumeController bar, float x)
    {
        // Only x carries meaning for the bar; the click that follows reads this pointer position
        // as the touch.
        Input.SetMouse(new Vector3(x, 100f, 0f));
        bar.GetComponent<tk2dButton>().Click();
    }

    [Fact]
    public void VolumesAndSoundSwitchesSurviveARestart()
    {
        string device = SettingsScene.NewDevice();
        Game game = SettingsScene.Boot(device);
        VolumeController bgm = null, se = null;
        helpScreen help = null;
        Engine.Build(() =>
        {
            new GameObject("GUICamera").AddComponent<tk2dCamera>();
            bgm = Bar(VolumeController.VolumeType.BGM);
            se = Bar(VolumeController.VolumeType.SE);
            help = SettingsScene.Help();
        });
        // Two frames let the bars lay themselves out; the check that follows expects the bar
        // sprite's x scale to be 25 native units times Screen.width / 640.
        Engine.Run(2);
        Assert.Equal(25f * Screen.width / 640f, bgm.transform.Find("bar").GetComponent<tk2dSprite>().scale.x, 3);

        // The bar spans 400 native units around the screen centre: a quarter past the centre is 0.75.
        float unit = Screen.width / 640f;
        Touch(bgm, Screen.width / 2f + 100f * unit);
        Touch(se, Screen.width / 2f - 100f * unit);
        // The SE bar goes to 0 here, then back to 0.25, so the Decide sound checked below plays at
        // a volume different from both the default and zero.
        Touch(se, 0f);
        Assert.Equal(0.75f, game.BGMVolume, 2);
        Assert.Equal(0.75f, Singleton<SoundManager>.Instance.BGMVolume, 2);
        Assert.Equal(0f, game.SEVolume);
        Touch(se, Screen.width / 2f - 100f * unit);
        Assert.Equal(0.25f, Singleton<SoundManager>.Instance.SEVolume, 2);

        help.SendMessage("TouchHelp1");   // the help screen's BGM switch: off, saved at once
        Assert.False(Singleton<SoundManager>.Instance.BGMFlag);
        Assert.Equal("button_bgm_off", help.BGMIcon.CurrentSprite.name);
        // Its press played "Decide" at the SE volume; the title's BGM stays silent when the BGM bar moves.
        var sources = Singleton<SoundManager>.Instance.GetComponents<AudioSource>();
        // The press sound is found by clip name among all the manager's sources, with its volume
        // matching the SE bar's 0.25.
        Assert.Contains(sources, s => s.clip != null && s.clip.name == "Decide" && s.volume == 0.25f);
        // Centre + 200 units is the bar's right end (1.0), yet the primary BGM source stays at
        // volume 0 because the BGM switch is off.
        Touch(bgm, Screen.width / 2f + 200f * unit);
        Assert.Equal("TitleBGM", sources[0].clip.name);
        Assert.Equal(0f, sources[0].volume);
        // A stopped BGM plays again when it is asked for by the same name.
        Singleton<SoundManager>.Instance.StopBGM(SoundManager.BGMType.Primary);
        Assert.True(Singleton<SoundManager>.Instance.PlayBGM("TitleBGM", SoundManager.BGMType.Primary));
        Assert.True(sources[0].isPlaying);

        // Booting again on the same folder builds a new Game and SoundManager, so these values
        // come from what was saved.
        game = SettingsScene.Boot(device);
        Assert.Equal(0.75f, game.BGMVolume, 2);
        Assert.Equal(0.25f, game.SEVolume, 2);
        Assert.Equal(0.75f, Singleton<SoundManager>.Instance.BGMVolume, 2);
        Assert.Equal(0.25f, Singleton<SoundManager>.Instance.SEVolume, 2);
        Assert.False(game.BGMFlag);
        Assert.True(game.SEFlag);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HelpInheritingTagOpensTheMigrationScreenOnlyWithANetwork()
    {
        SettingsScene.Boot(SettingsScene.NewDevice());
        helpScreen help = null;
        Engine.Build(() =>
        {
            help = SettingsScene.Help();
            help.m_InheritingDataScreen = GolfHost.Blank("Inheriting", false, null);
        });
        NetworkErrorDialog error = Singleton<NCMBEventManager>.Instance.GetComponentInChildren<NetworkErrorDialog>(true);
        // The host lets the test set reachability; with none, the network error dialog opens and
        // the help screen stays in place.
        Application.internetReachability = NetworkReachability.NotReachable;
        help.SendMessage("TouchHelp3");
        Assert.True(error.gameObject.activeSelf);
        Assert.True(help.gameObject.activeSelf);
        Assert.False(help.m_InheritingDataScreen.activeSelf);

        // Over a local network the same tag hides help and shows the migration screen.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        help.SendMessage("TouchHelp3");
        Assert.False(help.gameObject.activeSelf);
        Assert.True(help.m_InheritingDataScreen.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    static string Shown(GameObject screen, string path) { return screen.transform.Find(path).GetComponent<Text>().text; }

    // The help index's controls and rules tags open their index screens with captions from the text resources; a
    // caption opens its page (text, title, image, page counter); pages wrap around in the controls and run on from the
    // rules into the items; the terms link is made for the platform and language; the tutorial tag starts the tutorial.
    [Fact]
    public void HelpTagsShowTheirPagesFromTheTextResourcesAndPageOn()
    {
        Game game = SettingsScene.Boot(SettingsScene.NewDevice());
        // English is chosen before the screen is built, so captions, texts and the terms link are
        // taken in English.
        LanguageManager.Instance.SetLanguage(SystemLanguage.English);
        helpScreen help = null;
        Engine.Build(() =>
        {
            help = SettingsScene.Help();
            help.termsOfServiceURL = "https://example.com/terms_";
        });
        // The link is the given base with the platform's suffix and ".html" appended; under this
        // host that suffix is "pc".
        Assert.Equal("https://example.com/terms_pc.html", HoleScene.Get(help, "termsOfServiceText"));

        help.SendMessage("TouchHelp4");
        // Captions are numbered from one while the button objects are numbered from zero, so
        // button_sousa_02 shows "Control 3".
        Assert.Equal("Control 3", Shown(help.m_ControllerObj, "sousa/flame2/button_sousa_02"));
        help.SendMessage("TouchHelp1");
        GameObject controls = help.m_ControllerDescriptionScreen;
        Assert.True(controls.transform.Find("Canvas_Sousa_01").gameObject.activeSelf);
        Assert.Equal("How to play, part 8.", Shown(controls, "Canvas_Sousa_01/Explanation/TextExplanation"));
        Assert.Equal("Help 1", Shown(controls, "Canvas_Sousa_01/Title/TextTitle"));
        // The second caption opens page 2 of 7, laid out on Canvas_Sousa_01.
        Assert.Equal("2", Shown(controls, "CurrentPageNumber/PageCanvas/Num"));
        Assert.Equal("7", Shown(controls, "CurrentPageNumber/PageCanvas/MaxNum"));
        // Back to page 1, whose layout fills the numbered explanation slots; slots 07 and 08 show
        // parts 7 and 14.
        help.SendMessage("OnPageChangePreviousButtonPressed");
        Assert.Equal("How to play, part 7.", Shown(controls, "Canvas_Sousa_00/Explanation/TextExplanation_07"));
        Assert.Equal("How to play, part 14.", Shown(controls, "Canvas_Sousa_00/Explanation/TextExplanation_08"));
        // Previous from page 1 wraps to the last page, 7, shown on Canvas_Sousa_01 with part 13
        // and the English sprite.
        help.SendMessage("OnPageChangePreviousButtonPressed");
        Assert.Equal("How to play, part 13.", Shown(controls, "Canvas_Sousa_01/Explanation/TextExplanation"));
        Assert.Equal("help_sousa_06_en", controls.transform.Find("Canvas_Sousa_01/image").GetComponent<tk2dSprite>().CurrentSprite.name);

        // Both back presses are needed to return from the pages to the index before another tag is
        // touched.
        help.SendMessage("OnBackButtonPressed_Description");
        help.SendMessage("OnBackButtonPressed_Index");
        // On the index this message opens the rules index; the second TouchHelp5 below then opens
        // a rule's page.
        help.SendMessage("TouchHelp5");
        Assert.Equal("Rule 9", Shown(help.m_RuleObj, "sousa/flame8/button_sousa_08"));
        help.SendMessage("TouchHelp5");
        Assert.Equal("Rule 5 explained.", Shown(help.m_RuleDescriptionScreen, "Canvas_Rule_00/Explanation/TextExplanation"));
        // Next from the rule page leaves the rules screen and continues on the items screen, page
        // 7 of 9.
        help.SendMessage("OnPageChangeNextButtonPressed");
        GameObject items = help.m_ItemDescriptionScreen;
        Assert.False(help.m_RuleDescriptionScreen.activeSelf);
        Assert.Equal("About the Hole Map Guide.", Shown(items, "Canvas_Rule_00/Explanation/TextExplanation"));
        Assert.Equal("Help 13", Shown(items, "Canvas_Rule_00/Title/TextTitle"));
        Assert.Equal("7", Shown(items, "CurrentPageNumber/PageCanvas/Num"));
        Assert.Equal("9", Shown(items, "CurrentPageNumber/PageCanvas/MaxNum"));

        help.SendMessage("OnBackButtonPressed_Description");
        help.SendMessage("OnBackButtonPressed_Index");
        // The tutorial tag switches the game's mode to Tutorial.
        help.SendMessage("TouchHelp0");
        Assert.Equal(GameModes.Tutorial, game.GameMode);
        LanguageManager.Instance.SetLanguage(SystemLanguage.Japanese);
        Assert.Empty(Engine.Exceptions);
    }

    // The asset-bundle download screen shows the first tip and the share loaded.
    [Fact]
    public void DownloadScreenShowsTheFirstTipAndTheShareLoaded()
    {
        SettingsScene.Boot(SettingsScene.NewDevice());
        DownloadGUI screen = null;
        Engine.Build(() => screen = SettingsScene.Download());
        // One frame lets the screen fill in its first tip.
        Engine.Run(1);
        Assert.Equal("風をよく見よう。", screen.transform.Find("message").GetComponent<Text>().text.Trim());
        // Half loaded is shown as 50 with a full-width percent sign and sets the bar's x scale to
        // 15.25.
        screen.IncreaseBar(0.5f);
        Assert.Equal("50％", screen.transform.Find("percentNum").GetComponent<Text>().text);
        Assert.Equal(15.25f, screen.transform.Find("bar").localScale.x, 3);
        Assert.Empty(Engine.Exceptions);
    }

    static OwnCompanyAdsCirculation HouseAds()
    {
        OwnCompanyAdsCirculation ads = null;
        Engine.Build(() =>
        {
            ads = new GameObject("OwnCompanyAds").AddComponent<OwnCompanyAdsCirculation>();
            // Two sprites means each Change shows one pair of ads.
            GolfHost.Set(ads, "ads", new[] { SettingsScene.Add<tk2dSprite>("ad0", ads.transform), SettingsScene.Add<tk2dSprite>("ad1", ads.transform) });
        });
        return ads;
    }

    static string Shown(OwnCompanyAdsCirculation ads, int i) { return ads.transform.GetChild(i).GetComponent<tk2dSprite>().CurrentSprite.name; }

    [Fact]
    public void HouseAdsMoveOnByThePairShownAndWrapAcrossRestarts()
    {
        string device = SettingsScene.NewDevice();
        Game game = SettingsScene.Boot(device);
        OwnCompanyAdsCirculation ads = HouseAds();
        // The first Change on a new device shows ad00_en and ad01_en.
        ads.Change();
        Assert.Equal("ad00_en", Shown(ads, 0));
        Assert.Equal("ad01_en", Shown(ads, 1));
        ads.Change();
        Assert.Equal("ad03_en", Shown(ads, 0));   // the sprite numbers skip 02
        ads.Change();
        // Three Changes of two ads each leave the saved index at 6.
        Assert.Equal(6, game.SystemData.NextDisplayOwnCompanyAdIndex);

        // The restart reads the saved index, and the next pair wraps from the last entry,
        // moregames_en, back to ad00_en, leaving the index at 1.
        game = SettingsScene.Boot(device);
        ads = HouseAds();
        ads.Change();
        Assert.Equal("moregames_en", Shown(ads, 0));
        Assert.Equal("ad00_en", Shown(ads, 1));
        Assert.Equal(1, game.SystemData.NextDisplayOwnCompanyAdIndex);
        // Pressing the first shown ad is checked only for raising no exception.
        ads.PressAdButton0();
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(SystemLanguage.Japanese, "練習", true)]
    [InlineData(SystemLanguage.English, "Practice", false)]
    public void TextsAndScreensFollowTheLanguage(SystemLanguage language, string practice, bool japaneseShown)
    {
        Game game = SettingsScene.Boot(SettingsScene.NewDevice());
        LanguageManager.Instance.SetLanguage(language);
        AutoTextSetter label = null;
        LanguageSwitch japaneseOnly = null;
        Engine.Build(() =>
        {
            label = new GameObject("Label").AddComponent<Text>().gameObject.AddComponent<AutoTextSetter>();
            // The label takes its text from the common/practice text resource of the current
            // language.
            GolfHost.Set(label, "textFileName", "common/practice");
            japaneseOnly = new GameObject("JapaneseLogo").AddComponent<LanguageSwitch>();
        });
        Engine.Run(1);
        // Each language yields its own word for the same resource.
        Assert.Equal(practice, label.GetComponent<Text>().text);
        // The LanguageSwitch object stays active only under Japanese.
        Assert.Equal(japaneseShown, japaneseOnly.gameObject.activeSelf);
        Assert.Equal(japaneseShown ? Game.LanguageIndex.Japanese : Game.LanguageIndex.English, game.getLangaugeIndex());
        // The language is set back to Japanese so later tests start from it.
        LanguageManager.Instance.SetLanguage(SystemLanguage.Japanese);
    }
}
