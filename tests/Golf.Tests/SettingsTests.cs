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
        GolfHost.Set(bar, "volumeType", type);
        GolfHost.Set(bar, "barSprite", SettingsScene.Add<tk2dSprite>("bar", go.transform));
        GolfHost.Set(bar, "cursorSprite", GolfHost.Blank("cursor", true, go.transform));
        return bar;
    }

    // Touches the bar at screen x and lets go.
    static void Touch(VolumeController bar, float x)
    {
        Input.SetMouse(new Vector3(x, 100f, 0f));
        bar.GetComponent<tk2dButton>().Click();
    }

    static helpScreen Help()
    {
        var go = new GameObject("Help");
        helpScreen help = go.AddComponent<helpScreen>();
        help.m_HelpObj = GolfHost.Blank("HelpObj", true, go.transform);
        help.m_HelpScreen = GolfHost.Blank("HelpScreen", true, go.transform);
        help.BGMIcon = SettingsScene.Add<tk2dSprite>("bgm", go.transform);
        help.SEIcon = SettingsScene.Add<tk2dSprite>("se", go.transform);
        help.EnglishBGMIcon = SettingsScene.Add<tk2dSprite>("bgmEn", go.transform);
        help.EnglishSEIcon = SettingsScene.Add<tk2dSprite>("seEn", go.transform);
        return help;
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
            help = Help();
        });
        Engine.Run(2);
        Assert.Equal(25f * Screen.width / 640f, bgm.transform.Find("bar").GetComponent<tk2dSprite>().scale.x, 3);

        // The bar spans 400 native units around the screen centre: a quarter past the centre is 0.75.
        float unit = Screen.width / 640f;
        Touch(bgm, Screen.width / 2f + 100f * unit);
        Touch(se, Screen.width / 2f - 100f * unit);
        Touch(se, 0f);
        Assert.Equal(0.75f, game.BGMVolume, 2);
        Assert.Equal(0.75f, Singleton<SoundManager>.Instance.BGMVolume, 2);
        Assert.Equal(0f, game.SEVolume);
        Touch(se, Screen.width / 2f - 100f * unit);
        Assert.Equal(0.25f, Singleton<SoundManager>.Instance.SEVolume, 2);

        help.SendMessage("TouchHelp1");   // the help screen's BGM switch: off, saved at once
        Assert.False(Singleton<SoundManager>.Instance.BGMFlag);
        Assert.Equal("button_bgm_off", help.BGMIcon.CurrentSprite.name);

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
            help = Help();
            help.m_InheritingDataScreen = GolfHost.Blank("Inheriting", false, null);
        });
        NetworkErrorDialog error = Singleton<NCMBEventManager>.Instance.GetComponentInChildren<NetworkErrorDialog>(true);
        Application.internetReachability = NetworkReachability.NotReachable;
        help.SendMessage("TouchHelp3");
        Assert.True(error.gameObject.activeSelf);
        Assert.True(help.gameObject.activeSelf);
        Assert.False(help.m_InheritingDataScreen.activeSelf);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        help.SendMessage("TouchHelp3");
        Assert.False(help.gameObject.activeSelf);
        Assert.True(help.m_InheritingDataScreen.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    static OwnCompanyAdsCirculation HouseAds()
    {
        OwnCompanyAdsCirculation ads = null;
        Engine.Build(() =>
        {
            ads = new GameObject("OwnCompanyAds").AddComponent<OwnCompanyAdsCirculation>();
            GolfHost.Set(ads, "totalAdsCount", 7);   // six game banners and the more-games one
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
        ads.Change();
        Assert.Equal("ad00_en", Shown(ads, 0));
        Assert.Equal("ad01_en", Shown(ads, 1));
        ads.Change();
        Assert.Equal("ad03_en", Shown(ads, 0));   // the sprite numbers skip 02
        ads.Change();
        Assert.Equal(6, game.SystemData.NextDisplayOwnCompanyAdIndex);

        game = SettingsScene.Boot(device);
        ads = HouseAds();
        ads.Change();
        Assert.Equal("moregames_en", Shown(ads, 0));
        Assert.Equal("ad00_en", Shown(ads, 1));
        Assert.Equal(1, game.SystemData.NextDisplayOwnCompanyAdIndex);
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
            GolfHost.Set(label, "textFileName", "common/practice");
            japaneseOnly = new GameObject("JapaneseLogo").AddComponent<LanguageSwitch>();
        });
        Engine.Run(1);
        Assert.Equal(practice, label.GetComponent<Text>().text);
        Assert.Equal(japaneseShown, japaneseOnly.gameObject.activeSelf);
        Assert.Equal(japaneseShown ? Game.LanguageIndex.Japanese : Game.LanguageIndex.English, game.getLangaugeIndex());
        LanguageManager.Instance.SetLanguage(SystemLanguage.Japanese);
    }
}
