/*
 * Tests buying coins from the menu's coin window. BuildCoinShop starts a world from a data folder,
 * builds the title scene's managers and wires a coin window of six packs, the reward-ad button and
 * a restore window into their private fields. Buy opens the window and clicks one pack's buy
 * button. PurchaseRecords asks the backend for the "PurchaseRecord" objects. The unpaid test tries
 * every paid path and expects no change. The paid test pays one product, checks coins, upgrade and
 * record, then reloads the same folder to see that they were saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NCMB;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Coin purchase: the coin window's buy buttons → PurchaseManager → the billing stand-in, which answers unpaid unless
// the test itself pays with StandInStore.PayNextPurchase.
public class PurchaseTests
{
    // The title's managers (PurchaseManager among them) and the menu's coin window: six packs, each with its
    // button_buy, the reward-ad button, and the restore window.
    static CoinPurchaseManager BuildCoinShop(string data, out RestorePurchasesWindow restore)
    {
        GolfHost.NewWorld(data);
        GolfHost.BuildTitleScene();
        CoinPurchaseManager shop = null;
        RestorePurchasesWindow window = null;
        Engine.Build(() =>
        {
            // The purchase filter starts inactive; the unpaid test checks it is not left showing,
            // since `GameObject.Find` only returns active objects.
            GolfHost.Set(PurchaseManager.Instance, "filter", GolfHost.Blank("PurchaseFilter", false));
            shop = GolfHost.Blank("CoinPurchaseManager").AddComponent<CoinPurchaseManager>();
            GameObject coins = GolfHost.Blank("CoinWindow", false);
            GameObject[] packs = new GameObject[6];
            // Packs are named Coin0 to Coin5, each with a `button_buy` child, the path `Buy`
            // clicks.
            for (int i = 0; i < packs.Length; i++)
            {
                packs[i] = GolfHost.Blank("Coin" + i, true, coins.transform);
                GolfHost.Blank("button_buy", true, packs[i].transform).AddComponent<tk2dButton>();
            }
            GolfHost.Set(shop, "CoinObj", packs);
            GolfHost.Set(shop, "windowObj", coins);
            GolfHost.Set(shop, "rewardObj", GolfHost.Blank("RewardGot", false));
            GolfHost.Set(shop, "browserObj", GolfHost.Blank("Browser"));
            GolfHost.Set(shop, "rewardButton", GolfHost.Blank("RewardButton"));
            GolfHost.Set(shop, "rewardTable", GolfHost.TablePrefab<RewardInfoTable>());

            window = GolfHost.Blank("RestorePurchasesWindow", false).AddComponent<RestorePurchasesWindow>();
            foreach (string part in new[] { "okButton", "cancelButton", "tapNextButton", "confirmText", "completeText" })
                GolfHost.Set(window, part, GolfHost.Blank(part, false, window.transform));
        });
        // Waits for the title's backend exchange to finish before any purchase.
        Engine.RunUntil(() => !Singleton<NCMBEventManager>.Instance.IsSyncConnecting(), 600);
        restore = window;
        return shop;
    }

    // The menu's coin button opens the window, then the pack in that slot is tapped.
    static void Buy(int slot)
    {
        Singleton<CoinPurchaseManager>.Instance.Open();
        // The slot picks the pack by name; Buy(4) taps Coin4.
        GameObject.Find("CoinWindow").transform.Find("Coin" + slot + "/button_buy").GetComponent<tk2dButton>().Click();
        Engine.Run(5);
    }

    static List<NCMBObject> PurchaseRecords()
    {
        List<NCMBObject> found = null;
        // The query's callback stores the list; the wait below gives it 10 frames, and `found`
        // stays null if no answer came.
        new NCMBQuery<NCMBObject>("PurchaseRecord").FindAsync((List<NCMBObject> list, NCMBException e) => found = list);
        Engine.RunUntil(() => found != null, 10);
        return found;
    }

    /// <summary>
    /// A new folder for each run, so saved coins and purchases never carry over between tests.
    /// </summary>
    static string NewDataFolder() { return Path.Combine(Path.GetTempPath(), "golf-purchase-" + Guid.NewGuid().ToString("N")); }

    [Fact]
    public void NothingPaidGivesNoCoinsNorTheUpgrade()
    {
        RestorePurchasesWindow restore;
        CoinPurchaseManager shop = BuildCoinShop(NewDataFolder(), out restore);
        Game game = Singleton<Game>.Instance;
        int money = game.PlayerMoney;

        // Each paid path is tried unpaid: a pack, the reward-ad button and restore.
        Buy(4);
        shop.PushRewardCoin();
        restore.Open();
        restore.OK();
        Engine.Run(5);

        Assert.Equal(money, game.PlayerMoney);
        Assert.False(game.IsUpgrade);
        Assert.Empty(PurchaseRecords());
        Assert.False(GameObject.Find("RewardButton") != null, "reward-ad button shown though no ad is ready");
        Assert.Null(GameObject.Find("PurchaseFilter"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PaidPackAddsItsCoinsSavedAndRecordsThePurchaseOnTheBackend()
    {
        string data = NewDataFolder();
        BuildCoinShop(data, out _);
        Game game = Singleton<Game>.Instance;
        int money = game.PlayerMoney;

        // Pays for the 3000-coin product, which slot 4 sells.
        StandInStore.PayNextPurchase(PurchaseManager.kProductIDCoin3000);
        Buy(4);

        Assert.Equal(money + 3000, game.PlayerMoney); // RewardInfoTable.buyCoinNumber[4]
        Assert.True(game.IsUpgrade);
        NCMBObject record = Assert.Single(PurchaseRecords());
        Assert.Equal((int)CoinPurchaseManager.PurchaseType.Pay2750, Convert.ToInt32(record["PurchaseType"]));
        Assert.Empty(Engine.Exceptions);

        // A new world on the same folder reloads the save, showing that the coins and upgrade were
        // written to disk.
        GolfHost.NewWorld(data);
        GolfHost.BuildTitleScene();
        Engine.Frame();
        Assert.Equal(money + 3000, Singleton<Game>.Instance.PlayerMoney);
        Assert.True(Singleton<Game>.Instance.IsUpgrade);
    }
}
