/*
 * Drives the customize shop and the ability-point editor through their buttons, then checks coins,
 * owned items, worn parts and stacked points. Every test first opens a fresh menu world with
 * OpenCustomize or OpenStatusEdit. It then presses buttons found by child path, or calls the GUI's
 * handlers directly. Results are read both from the live Game singleton and from a newly loaded
 * SaveData, so a change must reach storage as well as memory.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Customize and buy with coins (CustomizeScreen), and ability points (StatusEditGui, StatusPts_PurchaseScreen/BuyWindow).
public class CustomizeTests
{
    /// <summary>
    /// Sets the coin balance before the screen is built, then runs two frames so the screen's
    /// start-up work has run before any tap.
    /// </summary>
    static CustomizeScreen OpenCustomize(int money)
    {
        var game = MenuScene.NewWorld();
        game.SystemData.FirstStartUp = false;
        game.PlayerMoney = money;
        CustomizeScreen cs = null;
        Engine.Build(() => cs = MenuScene.Customize());
        Engine.Run(2);
        return cs;
    }

    /// <summary>
    /// The path is relative to the screen; a renamed child makes Find return null and the test
    /// fails here with a null reference, not an assertion.
    /// </summary>
    static void Tap(CustomizeScreen cs, string path)
    {
        cs.transform.Find(path).GetComponent<tk2dButton>().Click();
    }

    // The tops tab opens first: row 2 shows tops item 2, not owned. Try it on, then buy it.
    static void TryOnAndBuyTopsRow2(CustomizeScreen cs)
    {
        // Trying on comes first; only after it is the row's buy button expected to be shown.
        Tap(cs, "Rows/Window2/TryButton");
        Assert.True(cs.transform.Find("Rows/Window2/BuyButton").gameObject.activeSelf);
        Tap(cs, "Rows/Window2/BuyButton");
        Assert.True(cs.transform.Find("confirmationDialog").gameObject.activeSelf);
        Tap(cs, "confirmationDialog/dialog0/YesButton");
    }

    /// <summary>
    /// Reads the men's tops table, the gender these tests shop as.
    /// </summary>
    static int TopsPrice(int index)
    {
        return Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables(Player.Gender.Man)[(int)ItemTypes.TOPS][index].Price;
    }

    [Fact]
    public void BuyingWithEnoughCoinsOwnsAndWearsTheItemForItsPrice()
    {
        var cs = OpenCustomize(1000);
        int price = TopsPrice(2);
        // The price label shows the plain table price as text, e.g. a price of 500 reads "500".
        Assert.Equal(price.ToString(), cs.transform.Find("Rows/Window2/Price/PriceNumber/Canvas/Kurai1/TextKurai").GetComponent<Text>().text);
        TryOnAndBuyTopsRow2(cs);

        var game = Singleton<Game>.Instance;
        Assert.Equal(1000 - price, game.PlayerMoney);
        Assert.True(cs.transform.Find("confirmationDialog/dialog1").gameObject.activeSelf);
        // A new SaveData loaded from storage proves the purchase was saved, not only held by Game.
        var saved = new SaveData();
        saved.Load();
        Assert.Equal(1000 - price, saved.playerData.Money);
        Assert.True(saved.ownedItemsData.IsOwned(Player.Gender.Man, ItemTypes.TOPS, 2));
        // Buying also puts the item on: the worn tops index becomes the bought row's 2.
        Assert.Equal(2, saved.ownedItemsData.GetCurrentWearParts(Player.Gender.Man)[(int)ItemTypes.TOPS]);
        Assert.False(cs.transform.Find("Rows/Window2/BuyButton").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ABoughtClubIsOwnedByBothGolfersAndEquipped()
    {
        var cs = OpenCustomize(5000);
        var game = Singleton<Game>.Instance;
        Tap(cs, "Tabs/tab" + (int)CustomizeScreen.ItemDisplayTypes.CLUB);
        Tap(cs, "NextPage");
        // After NextPage the club window shows club 1; its price comes from the men's table
        // although both genders receive it.
        int price = game.ItemInfoTable_.GetItemInfoTables(Player.Gender.Man)[(int)ItemTypes.CLUB][1].Price;
        Assert.Equal(price.ToString(), cs.transform.Find("ClubWindow/Price/PriceNumber/Canvas/Kurai1/TextKurai").GetComponent<Text>().text);
        Tap(cs, "ClubWindow/BuyButton");
        Tap(cs, "confirmationDialog/dialog0/YesButton");

        Assert.Equal(5000 - price, game.PlayerMoney);
        Assert.True(game.OwnedItemsData.IsOwned(Player.Gender.Man, ItemTypes.CLUB, 1));
        Assert.True(game.OwnedItemsData.IsOwned(Player.Gender.Girl, ItemTypes.CLUB, 1));
        Assert.Equal(1, game.OwnedItemsData.GetCurrentWearParts(Player.Gender.Man)[(int)ItemTypes.CLUB]);
        Assert.True(cs.transform.Find("ClubWindow/Equipped").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TooFewCoinsBuyNothingAndShowTheirDialog()
    {
        var cs = OpenCustomize(0);
        var game = Singleton<Game>.Instance;
        // One coin short of the price, e.g. 499 for a 500 price; the balance must stay at 499.
        game.PlayerMoney = TopsPrice(2) - 1;
        TryOnAndBuyTopsRow2(cs);

        Assert.Equal(TopsPrice(2) - 1, game.PlayerMoney);
        Assert.True(cs.transform.Find("confirmationDialog/MoneyIsInsufficient").gameObject.activeSelf);
        Assert.False(game.OwnedItemsData.IsOwned(Player.Gender.Man, ItemTypes.TOPS, 2));
        // The worn tops index stays at the starting 0.
        Assert.Equal(0, game.OwnedItemsData.GetCurrentWearParts(Player.Gender.Man)[(int)ItemTypes.TOPS]);
    }

    [Fact]
    public void WearingTakingOffAndHairColourAreSaved()
    {
        var cs = OpenCustomize(0);
        Tap(cs, "Tabs/tab" + (int)CustomizeScreen.ItemDisplayTypes.HATS);
        // Wearing hat 0 saves index 0; taking it off saves -1, meaning no hat.
        Tap(cs, "Rows/Window0/WearButton");
        var saved = new SaveData();
        saved.Load();
        Assert.Equal(0, saved.ownedItemsData.GetCurrentWearParts(Player.Gender.Man)[(int)ItemTypes.HATS]);
        Assert.True(cs.transform.Find("Rows/Window0/TakeoffButton").gameObject.activeSelf);

        Tap(cs, "Rows/Window0/TakeoffButton");
        // The same SaveData is reloaded to read the newer saved state.
        saved.Load();
        Assert.Equal(-1, saved.ownedItemsData.GetCurrentWearParts(Player.Gender.Man)[(int)ItemTypes.HATS]);

        Tap(cs, "Tabs/tab" + (int)CustomizeScreen.ItemDisplayTypes.HAIR_AND_SKIN);
        Assert.True(cs.transform.Find("HairColorWindow").gameObject.activeSelf);
        // Calls the colour button's handler by name; colour index 2 must be saved.
        cs.SendMessage("OnHairColorButtonPressed2");
        saved.Load();
        Assert.Equal(2, saved.ownedItemsData.GetCurrentHairColorIndex(Player.Gender.Man));
        Assert.Empty(Engine.Exceptions);
    }

    // The girl's dress-up model fades as a whole, each part found under the girl's own names, with no hat on.
    [Fact]
    public void TheGirlsModelFadesEveryPart()
    {
        OpenCustomize(0);
        Player girl = System.Array.Find(Object.FindObjectsOfType<Player>(), p => p.Gender_ == Player.Gender.Girl);
        // The hat is checked as unworn first, so the count of seven faded renderers below is for a
        // bare head.
        Assert.Equal(-1, Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Player.Gender.Girl)[(int)ItemTypes.HATS]);
        PlayerModelCustom model = girl.GetComponentInChildren<PlayerModelCustom>();

        model.AlphaModel(0.5f);

        // Includes inactive children and counts only renderers whose alpha is exactly 0.5.
        Assert.Equal(7, System.Array.FindAll(model.GetComponentsInChildren<SkinnedMeshRenderer>(true), r => r.material.color.a == 0.5f).Length);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ConsumablesAreBoughtAtTheirShopPriceUpToTheLimitOf99()
    {
        var cs = OpenCustomize(1000);
        var game = Singleton<Game>.Instance;
        Tap(cs, "Tabs/tab" + (int)CustomizeScreen.ItemDisplayTypes.OTHER_ITEM);
        // The shop sells at the table price times 0.9, rounded, e.g. 200 becomes 180.
        int price = (int)Mathf.Round(game.ItemInfoTable_.GetItemInfoTables(Player.Gender.Man)[(int)ItemTypes.OTHER_ITEM][1].Price * 0.9f);
        // One purchase adds the product's count, not a single item.
        int count = game.SyouhiItemProductTable.ProductTable[1].count;
        Assert.Equal(price.ToString(), cs.transform.Find("OtherItemWindow1/Price/PriceNumber/Canvas/Kurai1/TextKurai").GetComponent<Text>().text);

        Tap(cs, "OtherItemWindow1/BuyButton");
        Tap(cs, "ItemBuyDialog/YesButton");
        Assert.Equal(1000 - price, game.PlayerMoney);
        Assert.Equal(count, game.OwnedItemsData.OwnedSyouhiItemsCount[1]);
        Assert.True(cs.transform.Find("ItemBoughtDialog").gameObject.activeSelf);

        // With 100 - count owned, another purchase would reach 100, past the limit of 99. It is
        // refused: coins and count stay unchanged and the enough dialog opens.
        game.OwnedItemsData.OwnedSyouhiItemsCount[1] = 100 - count;
        Tap(cs, "OtherItemWindow1/BuyButton");
        Tap(cs, "ItemBuyDialog/YesButton");
        Assert.Equal(1000 - price, game.PlayerMoney);
        Assert.Equal(100 - count, game.OwnedItemsData.OwnedSyouhiItemsCount[1]);
        Assert.True(cs.transform.Find("ItemEnoughDialog").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Experience is added before the GUI is built, so points stacked by level ups are already
    /// there when it opens; skillPrice is the coin price of a bought point pack.
    /// </summary>
    static StatusEditGui OpenStatusEdit(int skillPrice, int exp)
    {
        MenuScene.NewWorld().PlayerData.AddExp(exp);
        StatusEditGui gui = null;
        Engine.Build(() => gui = MenuScene.StatusEdit(skillPrice));
        Engine.Frame();
        return gui;
    }

    [Fact]
    public void StackedPointsRaiseAbilitiesAndNoMoreThanStackedCanBeSpent()
    {
        var gui = OpenStatusEdit(300, SaveData.PlayerData.ExpPerLevel);   // a level up stacks 3 points
        var data = Singleton<Game>.Instance.PlayerData;
        int power = data.AbilityPower, spin = data.AbilitySpin;

        // Trace with 3 stacked points: power +2 (1 left); minus spin does nothing; spin +1 (0
        // left); the second spin plus is ignored; minus power returns a point; stamina +1 (0
        // left); impact is ignored. The net result is power +1, spin +1, stamina 1, impact 0.
        gui.OnPlusPowerButtonDown();
        gui.OnPlusPowerButtonDown();
        gui.OnMinusSpinButtonDown();      // nothing added to spin yet: no change
        gui.OnPlusSpinButtonDown();
        gui.OnPlusSpinButtonDown();       // the stack is empty now
        gui.OnMinusPowerButtonDown();
        gui.OnPlusStaminaButtonDown();
        gui.OnPlusImpactButtonDown();     // empty again
        // Decide commits the points, saves them and hides the GUI.
        gui.OnDecideButtonDown();

        Assert.Equal(power + 1, data.AbilityPower);
        Assert.Equal(spin + 1, data.AbilitySpin);
        Assert.Equal(1, data.AbilityStamina);
        Assert.Equal(0, data.AbilityImpact);
        Assert.Equal(0, data.StackAbility);
        Assert.False(gui.gameObject.activeSelf);
        var saved = new SaveData();
        saved.Load();
        Assert.Equal(power + 1, saved.playerData.AbilityPower);
        Assert.Equal(0, saved.playerData.StackAbility);
    }

    [Fact]
    public void PointsBoughtWithCoinsAreStackedAndTooFewCoinsAreRefused()
    {
        var gui = OpenStatusEdit(300, 0);
        var game = Singleton<Game>.Instance;
        // The asserted 1000 - 300 shows that the fresh world starts with 1000 coins; one pack
        // stacks 5 points.
        gui.OnPlusAbilityButtonDown();
        var screen = GameObject.Find("StatusPts_PurchaseScreen");
        Assert.NotNull(screen);
        screen.transform.Find("BuyWindow/YesButton").GetComponent<tk2dButton>().Click();

        Assert.Equal(1000 - 300, game.PlayerMoney);
        Assert.Equal(5, game.PlayerData.StackAbility);
        Assert.False(screen.activeSelf);
        gui.OnPlusPowerButtonDown();
        // Spending one point and deciding leaves 4 stacked.
        gui.OnDecideButtonDown();
        Assert.Equal(1, game.PlayerData.AbilityPower);
        Assert.Equal(4, game.PlayerData.StackAbility);

        // A balance equal to the 300 price is refused here: coins and stack stay unchanged and the
        // coin window opens.
        game.PlayerMoney = 300;
        // Decide hid the GUI, so it is woken again before the next press.
        gui.gameObject.SetActive(true);
        gui.OnPlusAbilityButtonDown();
        screen.transform.Find("BuyWindow/YesButton").GetComponent<tk2dButton>().Click();
        Assert.Equal(300, game.PlayerMoney);
        Assert.Equal(4, game.PlayerData.StackAbility);
        Assert.True(screen.transform.Find("CoinNotEnoughWindow").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
