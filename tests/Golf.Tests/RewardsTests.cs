/*
 * Checks three rewards handed out through the backend: the login bonus, coin presents and the
 * release benefits reward. Each test starts the title scene on a data folder with GolfHost and
 * steps the engine until the backend sync has finished. Starting again on the same folder acts as
 * a second launch on one device, so a test can check that a reward is not given twice. Present and
 * release-date records are written with SaveOnBackend before the launch that reads them. The login
 * bonus is triggered through Show.
 */
using System;
using System.IO;
using System.Reflection;
using NCMB;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Rewards the backend hands out: the login bonus by the backend's day, coin presents, the release benefits reward.
public class RewardsTests
{
    /// <summary>
    /// Each call gives a different folder name under the temp path, because a new GUID is formatted
    /// as 32 digits with no dashes. The folder is not created here.
    /// </summary>
    static string NewDataFolder() { return Path.Combine(Path.GetTempPath(), "golf-rewards-" + Guid.NewGuid().ToString("N")); }

    /// <summary>
    /// Shorthand for the backend event manager singleton. Its IsSyncConnecting is polled to tell
    /// when the boot sync has finished.
    /// </summary>
    static NCMBEventManager Backend { get { return Singleton<NCMBEventManager>.Instance; } }

    // The title's managers plus the menu's present dialog (its window hidden, OK sends closeDialog).
    static PresentDialog StartWithPresentDialog(string data)
    {
        GolfHost.NewWorld(data);
        GolfHost.BuildTitleScene();
        PresentDialog dialog = null;
        Engine.Build(() =>
        {
            dialog = GolfHost.Blank("PresentDialog").AddComponent<PresentDialog>();
            // The window is created inactive under the dialog, so a present shows only once the
            // dialog turns it on; tests watch this through IsEnable.
            dialog.presentDialog = GolfHost.Blank("PresentWindow", false, dialog.transform);
            Transform window = dialog.presentDialog.transform;
            dialog.m_SpriteTitle = GolfHost.Blank("Title", true, window).AddComponent<tk2dSprite>();
            dialog.m_MessageText = GolfHost.Blank("Message", true, window).AddComponent<Text>();
            dialog.m_AutoTextSetter = dialog.m_MessageText.gameObject.AddComponent<AutoTextSetter>();
            dialog.m_CoinNum = GolfHost.Blank("CoinNum", true, window).AddComponent<Text>();
            tk2dButton ok = GolfHost.Blank("OK", true, window).AddComponent<tk2dButton>();
            // OK sends closeDialog to the dialog object, and the coin-present test uses this to
            // move from the first present to the second.
            ok.targetObject = dialog.gameObject;
            ok.messageName = "closeDialog";
            dialog.OkButton = ok.gameObject;
        });
        // Waits up to 600 engine steps for the sync. The bool from RunUntil is ignored, so the
        // dialog is returned even after a timeout.
        Engine.RunUntil(() => !Backend.IsSyncConnecting(), 600);
        return dialog;
    }

    // The menu's login bonus window (inactive until shown): seven day marks, the item sprite and name.
    static LoginBonusManager BuildLoginBonus(PresentDialog presents)
    {
        LoginBonusManager bonus = null;
        Engine.Build(() =>
        {
            // Created inactive, so the first Show is what turns the bonus on.
            bonus = GolfHost.Blank("LoginBonus", false).AddComponent<LoginBonusManager>();
            Transform t = bonus.transform;
            GameObject[] marks = new GameObject[7];
            // One mark for each day of the cycle, indexed 0 to 6, all starting hidden.
            for (int i = 0; i < marks.Length; i++) marks[i] = GolfHost.Blank("GetLog" + i, false, t);
            // GolfHost.Set assigns the manager's fields by name, in place of the references a
            // scene would supply.
            GolfHost.Set(bonus, "getLog", marks);
            GolfHost.Set(bonus, "loginBonusList", GolfHost.Blank("List", false, t));
            GolfHost.Set(bonus, "loginBonusDialog", GolfHost.Blank("Dialog", false, t));
            GolfHost.Set(bonus, "doubleGetLog", GolfHost.Blank("DoubleGet", false, t));
            GolfHost.Set(bonus, "itemName", GolfHost.Blank("ItemName", true, t).AddComponent<Text>());
            GolfHost.Set(bonus, "itemSprite", GolfHost.Blank("ItemSprite", true, t).AddComponent<tk2dSprite>());
            GolfHost.Set(bonus, "collection", new[] { GolfHost.Blank("Items", true, t).AddComponent<tk2dSpriteCollectionData>(), GolfHost.Blank("Coins", true, t).AddComponent<tk2dSpriteCollectionData>() });
            GolfHost.Set(bonus, "itemTable", GolfHost.TablePrefab<SyouhiItemProductTable>());
            // The bonus is linked to the present dialog built in the same launch.
            GolfHost.Set(bonus, "presentDialog", presents);
        });
        return bonus;
    }

    /// <summary>
    /// The object is turned off and then on, so its enable handling runs again on every call, even
    /// when it is already active. Ten engine steps then let the bonus finish.
    /// </summary>
    static void Show(LoginBonusManager bonus)
    {
        bonus.gameObject.SetActive(false);
        bonus.gameObject.SetActive(true);
        Engine.Run(10);
    }

    /// <summary>
    /// keyValues alternates keys and values. For example ("PresentId", 1, "Coin", 500) sets
    /// PresentId to 1 and Coin to 500, so every key must be a string and the count must be even.
    /// </summary>
    static void SaveOnBackend(string className, params object[] keyValues)
    {
        NCMBObject o = new NCMBObject(className);
        for (int i = 0; i < keyValues.Length; i += 2) o[(string)keyValues[i]] = keyValues[i + 1];
        // The save is started and not awaited; a later launch's sync reads the record.
        o.SaveAsync();
    }

    [Fact]
    public void LoginBonusIsGivenOnceOnANewDayByTheSevenDayCycle()
    {
        string data = NewDataFolder();
        LoginBonusManager bonus = BuildLoginBonus(StartWithPresentDialog(data));
        Game game = Singleton<Game>.Instance;
        int money = game.PlayerMoney;
        int guides = game.OwnedItemsData.OwnedSyouhiItemsCount[(int)SyouhiItem.Types.HoleMapGuide];

        Show(bonus);
        Assert.Equal(guides + 5, game.OwnedItemsData.OwnedSyouhiItemsCount[(int)SyouhiItem.Types.HoleMapGuide]); // day 1: item
        Assert.True(GameObject.Find("LoginBonus/Dialog") != null);
        // EventBonusNum counts the claims made so far, so it is 1 after day 1.
        Assert.Equal(1, game.SystemData.EventBonusNum);

        // Started again the same day: the saved claim day keeps it from being given twice.
        bonus = BuildLoginBonus(StartWithPresentDialog(data));
        game = Singleton<Game>.Instance;
        Show(bonus);
        Assert.Equal(guides + 5, game.OwnedItemsData.OwnedSyouhiItemsCount[(int)SyouhiItem.Types.HoleMapGuide]);
        Assert.Equal(money, game.PlayerMoney);
        Assert.Equal(1, game.SystemData.EventBonusNum);
        Assert.Null(GameObject.Find("LoginBonus/Dialog"));

        // A day after the claim: day 2 of the cycle gives 100 coins.
        game.SystemData.BonusDayTime = game.SystemData.BonusDayTime.AddDays(-1);
        Show(bonus);
        Assert.Equal(money + 100, game.PlayerMoney);
        Assert.Equal(2, game.SystemData.EventBonusNum);
        // A claim sets BonusDayTime to today, so another Show on the same day gives nothing.
        Assert.Equal(DateTime.Now.Date, game.SystemData.BonusDayTime.Date);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CoinPresentsOnTheBackendAreCreditedOnceEach()
    {
        string data = NewDataFolder();
        StartWithPresentDialog(data);
        // Registers this device's profile. The wait of up to 30 steps gets the ProfileId that the
        // personal present is keyed on.
        Backend.SetProfileData();
        Engine.RunUntil(() => !string.IsNullOrEmpty(Singleton<Game>.Instance.NiftyCloudData.ProfileId), 30);
        string profile = Singleton<Game>.Instance.NiftyCloudData.ProfileId;
        int money = Singleton<Game>.Instance.PlayerMoney;
        // Two presents, both with PresentId 1: a general one worth 500 coins and a personal one
        // for this profile worth 300.
        SaveOnBackend("Present", "PresentId", 1, "Coin", 500);
        SaveOnBackend("PersonalPresent", "ProfileId", profile, "PresentId", 1, "Coin", 300);

        // The second launch picks up both presents and shows them one at a time: 500 first, then
        // 300 after OK, making 800 in all.
        PresentDialog dialog = StartWithPresentDialog(data);
        Game game = Singleton<Game>.Instance;
        Assert.True(Engine.RunUntil(() => dialog.IsEnable(), 60));
        Assert.Equal(money + 500, game.PlayerMoney);
        dialog.OkButton.GetComponent<tk2dButton>().Click();
        Assert.True(Engine.RunUntil(() => dialog.IsEnable(), 120));
        Assert.Equal(money + 800, game.PlayerMoney);
        Assert.Empty(Engine.Exceptions);

        // On a third launch both presents are already credited, so no dialog opens within 60
        // steps.
        dialog = StartWithPresentDialog(data);
        Engine.Run(60);
        Assert.False(dialog.IsEnable());
        Assert.Equal(money + 800, Singleton<Game>.Instance.PlayerMoney);
    }

    [Theory]
    [InlineData(3, true)]
    [InlineData(30, false)]
    public void BenefitsRewardIsOfferedOnlyWithinTheRewardDaysOfTheRelease(int daysSinceRelease, bool offered)
    {
        GolfHost.NewWorld(NewDataFolder());
        // The release date is stored as a yyyyMMdd integer taken from UTC, counted back by the
        // given days. The latest version is set to Game.AppVersion, so the day count alone decides
        // the offer.
        int release = int.Parse(DateTime.UtcNow.AddDays(-daysSinceRelease).ToString("yyyyMMdd"));
        SaveOnBackend("AppVersion", "LatestVersion", Game.AppVersion, "ReleaseDate", release);
        TitleManager title = GolfHost.BuildTitleScene();
        // benefitsReward is a non-public instance field, so it is read by reflection.
        BenefitsReward reward = (BenefitsReward)typeof(TitleManager).GetField("benefitsReward", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(title);
        Game game = Singleton<Game>.Instance;
        int money = game.PlayerMoney;
        // Stops as soon as the reward shows or the flag is set; the case that is not offered ends
        // on the flag.
        Engine.RunUntil(() => game.SystemData.BenefitsRewardFlag || reward.gameObject.activeSelf, 600);

        Assert.Equal(offered, reward.gameObject.activeSelf);
        if (offered) reward.SendMessage("OnDecideButtonPressed"); // its OK button
        Engine.Run(10);

        // In both cases the flag ends up set and the window hidden. Coins rise only when the
        // reward was offered.
        Assert.True(game.SystemData.BenefitsRewardFlag);
        Assert.False(reward.gameObject.activeSelf);
        Assert.Equal(money + (offered ? 1000 : 0), game.PlayerMoney);   // the table's 7 days and 1000 coins
        Assert.Empty(Engine.Exceptions);
    }
}
