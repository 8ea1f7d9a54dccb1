/*
 * Checks that what one Game saves is loaded back by a second Game started on the same data folder
 * after Engine.Reset. Each test gets its own temporary folder through the GOLF_DATA_PATH
 * environment variable, which the constructor sets and Dispose clears before deleting the folder.
 * StartGame builds the least a Game needs, a SoundManager and its table prefabs. The test sets
 * values in each save section, saves, restarts and compares them, then checks that InitSave
 * returns the data to a first start.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// SaveData: what one Game saves, a new Game started on the same data folder loads back.
public class SaveDataTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, and each instance gets its own GUID-named folder.
    /// </summary>
    readonly string dataDir = Path.Combine(Path.GetTempPath(), "golf-savedata-" + Guid.NewGuid().ToString("N"));

    public SaveDataTests()
    {
        // The variable is set before any Game is built, so the games in this test use this folder.
        Environment.SetEnvironmentVariable("GOLF_DATA_PATH", dataDir);
        Engine.Reset();
    }

    public void Dispose()
    {
        // Resets first, then clears the variable. The Exists check covers a test that never wrote
        // to the folder.
        Engine.Reset();
        Environment.SetEnvironmentVariable("GOLF_DATA_PATH", null);
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }

    static void SetField(object target, string name, object value)
    {
        // Finds a public or non-public instance field by its exact name on the runtime type. A
        // wrong name leaves GetField returning null, and the SetValue call then throws.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static GameObject TablePrefab<T>(string name) where T : Component
    {
        // Each prefab carries just the one component. Game gets the GameObject, except for the
        // item info table, which is passed as its component.
        GameObject prefab = Engine.Prefab(name);
        prefab.AddComponent<T>();
        return prefab;
    }

    // The Title scene's part that Game needs: the sound manager and Game with its table prefabs.
    static Game StartGame()
    {
        Game game = null;
        Engine.Build(() =>
        {
            new GameObject("SoundManager").AddComponent<SoundManager>();
            GameObject yard = TablePrefab<YardTable>("YardTable");
            // Both courses get empty hole lists, so the yard table holds no holes.
            SetField(yard.GetComponent<YardTable>(), "course0Infos", new HoleInfo[0]);
            SetField(yard.GetComponent<YardTable>(), "course1Infos", new HoleInfo[0]);
            game = new GameObject("Game").AddComponent<Game>();
            SetField(game, "yardTablePrefab", yard);
            SetField(game, "parTablePrefab", TablePrefab<ParTable>("ParTable"));
            SetField(game, "modeInfoTablePrefab", TablePrefab<ModeInfoTable>("ModeInfoTable"));
            SetField(game, "npcTablePrefab", TablePrefab<NpcDataTable>("NpcDataTable"));
            SetField(game, "rewardInfoTablePrefab", TablePrefab<RewardInfoTable>("RewardInfoTable"));
            SetField(game, "itemInfoTablePrefab", TablePrefab<ItemInfoTable>("ItemInfoTable").GetComponent<ItemInfoTable>());
        });
        // Fails at once if anything threw inside the engine while building.
        Assert.Empty(Engine.Exceptions);
        return game;
    }

    [Fact]
    public void SavedPlayerComesBackInANewGame()
    {
        Game game = StartGame();
        game.PlayerData.Name = "Taro";
        game.PlayerMoney = 4321;
        // ExpConfirmation must accept the 250 points before AddExp. After the reload these points
        // show up as Exp 250 and level 3.
        Assert.True(game.PlayerData.ExpConfirmation(250));
        game.PlayerData.AddExp(250);
        // Ability power is taken from the stacked points, so the reload expects StackAbility to be
        // 2 * AbilityPerLevel - 2.
        game.PlayerData.AddAbilityPower(2);
        game.OwnedItemsData.SetIsOwned(Player.Gender.Girl, ItemTypes.TOPS, 5, true);
        game.OwnedItemsData.GetCurrentWearParts(Player.Gender.Girl)[(int)ItemTypes.TOPS] = 5;
        game.OwnedItemsData.OwnedSyouhiItemsCount[Game.PerfectPotion] = 7;
        game.SetClearRank(CourseSelect.CourseTypes.One, 3, 2);
        // Two ranks for index 1, 4 then 9. The reload expects 4, so the later, higher number does
        // not replace the best rank.
        game.CarrierData.setBestRank(1, 4);
        game.CarrierData.setBestRank(1, 9);
        game.MatchPlayData.WhatWins = 12;
        game.MatchPlayData.AddWinNumToNpc(5);
        game.PerformanceData.UpdateLongDrive(250.5f);
        game.TournamentData.addGoldTrophy(3, 1);
        game.SystemData.FirstStartUp = false;
        game.Save();

        // Reset drops the first Game, so the second one has only the saved folder to read from.
        Engine.Reset();
        Game again = StartGame();

        Assert.NotSame(game, again);
        Assert.Equal("Taro", again.PlayerData.Name);
        Assert.Equal(4321, again.PlayerMoney);
        Assert.Equal(250, again.PlayerData.Exp);
        Assert.Equal(3, again.PlayerData.Lv);
        Assert.Equal(2, again.PlayerData.AbilityPower);
        Assert.Equal(2 * SaveData.PlayerData.AbilityPerLevel - 2, again.PlayerData.StackAbility);
        Assert.True(again.OwnedItemsData.IsOwned(Player.Gender.Girl, ItemTypes.TOPS, 5));
        // Ownership is kept per gender, so the Girl's top 5 is not owned by Man.
        Assert.False(again.OwnedItemsData.IsOwned(Player.Gender.Man, ItemTypes.TOPS, 5));
        Assert.Equal(5, again.OwnedItemsData.GetCurrentWearParts(Player.Gender.Girl)[(int)ItemTypes.TOPS]);
        Assert.Equal(7, again.OwnedItemsData.OwnedSyouhiItemsCount[Game.PerfectPotion]);
        Assert.Equal(2, again.GetClearRank(CourseSelect.CourseTypes.One, 3));
        Assert.Equal(4, again.CarrierData.getBestRank(1));
        Assert.Equal(12, again.MatchPlayData.WhatWins);
        Assert.Equal(1, again.MatchPlayData.GetWinNumToNpc(5));
        Assert.Equal(250.5f, again.PerformanceData.LongDrive);
        Assert.Equal(1, again.TournamentData.getGoldTrophyNum(3));
        Assert.False(again.SystemData.FirstStartUp);

        // InitSave returns the data to a first start: FirstStartUp is true again and money is back
        // to StartMoney.
        again.InitSave();
        Assert.True(again.SystemData.FirstStartUp);
        Assert.Equal(SaveData.PlayerData.StartMoney, again.PlayerMoney);
    }

}
