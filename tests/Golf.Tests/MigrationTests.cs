/*
 * Exercises moving a save between devices through the backend. The old device exports its save and
 * gets an id and password; a new device imports with them, and the old device, started again,
 * either sees the migration finished and is wiped, or cancels it. Screen builds the migration
 * screen as named children wired into the manager's fields. Press drives it by message name and
 * waits for the backend sync to settle. Device folders share one backend because the
 * `ncmb_store.json` file is copied between them, in whichever direction the next step has to see.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MigrationTests
{
    // The data migration screen as the menu holds it: its screens, id/password displays and inputs, buttons.
    static DataMigrationManager Screen()
    {
        // Assigned inside the `Engine.Build` callback, so it is only set once the build has run.
        DataMigrationManager screen = null;
        Engine.Build(() =>
        {
            var root = new GameObject("DataMigration");
            // The root stays inactive while the fields are wired, so the component's Awake and
            // OnEnable cannot run on unset fields; `OpenScreen` or the menu activates it.
            root.SetActive(false);
            Transform t = root.transform;
            screen = root.AddComponent<DataMigrationManager>();
            // Every part is a direct child named after its field, which is how `Showing`, `Text`
            // and `transform.Find` reach them later, e.g. "modelChangeingScreen".
            foreach (string s in new[] { "transObject", "dataMigrationStartScreen", "modelChangeStartScreen", "modelChangeingScreen",
                "modelChangeEndScreen", "anotherModelStartScreen", "DataMigrationErrorScreen", "DataMigrationEndScreen", "buttonFilter" })
                GolfHost.Set(screen, s, GolfHost.Blank(s, true, t));
            // The id and password displays are named "id" and "password", the names `Export` reads
            // the codes from.
            GolfHost.Set(screen, "idDisplay", SettingsScene.Add<Text>("id", t));
            GolfHost.Set(screen, "passwordDisplay", SettingsScene.Add<Text>("password", t));
            GolfHost.Set(screen, "inputId", SettingsScene.Add<InputField>("inputId", t));
            GolfHost.Set(screen, "inputPassword", SettingsScene.Add<InputField>("inputPassword", t));
            GolfHost.Set(screen, "yesButton", SettingsScene.Add<tk2dButton>("yes", t));
            GolfHost.Set(screen, "pencilButton", new[] { SettingsScene.Add<tk2dButton>("pencil0", t), SettingsScene.Add<tk2dButton>("pencil1", t) });
        });
        return screen;
    }

    static DataMigrationManager OpenScreen()
    {
        DataMigrationManager screen = Screen();
        // Activating the root lets the component start with every field already set.
        screen.gameObject.SetActive(true);
        return screen;
    }

    // The old device started again while it migrates: the title sends it to the menu, which opens the screen.
    static DataMigrationManager Restart(string device)
    {
        DataMigrationManager screen = null;
        SettingsScene.Boot(device, scene =>
        {
            // The boot callback runs for each loaded scene; only the main menu gets the screen.
            if (scene != "MainMenu") return;
            MainMenuManager menu = GameObject.Find("MainMenuManager").GetComponent<MainMenuManager>();
            GolfHost.Set(menu, "hall", new GameObject[0]);
            // The assignment inside the expression sets the captured `screen`, so the wait below
            // can see it.
            menu.m_DataMigrationManager = (screen = Screen()).gameObject;
        });
        // The menu, not the test, must activate the screen; the wait fails if it is not shown
        // within 600 frames.
        Assert.True(Engine.RunUntil(() => screen != null && screen.gameObject.activeSelf, 600));
        return screen;
    }

    static void Press(DataMigrationManager screen, string message)
    {
        // SendMessage calls the manager's method of that name, as the button's message would.
        screen.SendMessage(message);
        // Waits for any backend exchange the message began, then two frames for the screens to
        // switch.
        Engine.RunUntil(() => !Singleton<NCMBEventManager>.Instance.IsSyncConnecting(), 600);
        Engine.Run(2);
    }

    /// <summary>
    /// `transform.Find` only searches direct children; an unknown name throws on `.gameObject`.
    /// </summary>
    static bool Showing(DataMigrationManager screen, string name) { return screen.transform.Find(name).gameObject.activeSelf; }

    static string Text(DataMigrationManager screen, string name) { return screen.transform.Find(name).GetComponent<Text>().text; }

    // The old device exports its save; returns the id and password the screen shows.
    static string[] Export(string oldDevice)
    {
        Game game = SettingsScene.Boot(oldDevice);
        // Distinctive values that the import must bring across: 4321 coins, 750 exp and owned tops
        // 3.
        game.PlayerData.Money = 4321;
        game.PlayerData.Exp = 750;
        game.OwnedItemsData.SetIsOwned(Player.Gender.Man, ItemTypes.TOPS, 3, true);
        game.SystemData.FastSaveFlag = true;
        // Saved before exporting, so the exported data holds these values.
        game.Save();
        DataMigrationManager screen = OpenScreen();
        // ModelChange opens the export path; StartDataMigration registers the save and shows the
        // codes.
        Press(screen, "ModelChange");
        Press(screen, "StartDataMigration");
        Assert.True(Showing(screen, "modelChangeingScreen"));
        Assert.True(game.SystemData.DataMigrationingFlag);
        return new[] { Text(screen, "id"), Text(screen, "password") };
    }

    // A new device: an empty data folder that reaches the same backend.
    static string NewDevice(string from)
    {
        string device = SettingsScene.NewDevice();
        // Only the backend store is copied; the new device's own save stays empty.
        File.Copy(Path.Combine(from, "ncmb_store.json"), Path.Combine(device, "ncmb_store.json"));
        return device;
    }

    static DataMigrationManager Import(string id, string password)
    {
        DataMigrationManager screen = OpenScreen();
        Press(screen, "DataMigration");
        // Both codes are typed in before InputDecision sends them.
        screen.transform.Find("inputId").GetComponent<InputField>().text = id;
        screen.transform.Find("inputPassword").GetComponent<InputField>().text = password;
        Press(screen, "InputDecision");
        return screen;
    }

    [Fact]
    public void MigratedPlayerGetsTheExportedDataOnAnEmptyDevice()
    {
        string oldDevice = SettingsScene.NewDevice();
        string[] idPassword = Export(oldDevice);
        // The id shows 6 characters and the password 4.
        Assert.Equal(6, idPassword[0].Length);
        Assert.Equal(4, idPassword[1].Length);

        string newDevice = NewDevice(oldDevice);
        Game game = SettingsScene.Boot(newDevice);
        // The untouched new device starts with the default money.
        Assert.Equal(SaveData.PlayerData.StartMoney, game.PlayerData.Money);
        DataMigrationManager screen = Import(idPassword[0], idPassword[1]);
        Assert.True(Showing(screen, "DataMigrationEndScreen"));
        Assert.Equal(4321, game.PlayerData.Money);
        // The exported 750 exp reads back as level 8.
        Assert.Equal(8, game.PlayerData.Lv);
        Assert.True(game.OwnedItemsData.IsOwned(Player.Gender.Man, ItemTypes.TOPS, 3));

        // The old device, started again, sees the migration finished and its end screen wipes it.
        File.Copy(Path.Combine(newDevice, "ncmb_store.json"), Path.Combine(oldDevice, "ncmb_store.json"), true);
        // The old device now gets the store holding the finished migration.
        screen = Restart(oldDevice);
        Assert.True(Engine.RunUntil(() => Showing(screen, "modelChangeEndScreen"), 600));
        Assert.Equal((int)NCMBEventManager.DATAMIGRATION_TYPE.FINISH, Singleton<Game>.Instance.MigrationParameter);
        Press(screen, "GoTitle");
        // Booting the old folder again shows default money: the end screen's GoTitle wiped its
        // save.
        Assert.Equal(SaveData.PlayerData.StartMoney, SettingsScene.Boot(oldDevice).PlayerData.Money);
        Assert.Empty(Engine.Exceptions);
    }

    // Offline when the migration starts: nothing is registered, so no codes are shown as valid, and once back online the
    // same button registers them.
    [Fact]
    public void StartWhileOfflineShowsNoCodesAndCanBeRetried()
    {
        Game game = SettingsScene.Boot(SettingsScene.NewDevice());
        game.SystemData.FastSaveFlag = true;
        DataMigrationManager screen = OpenScreen();
        Press(screen, "ModelChange");
        // Reachability is set directly, so the next press starts offline.
        Application.internetReachability = NetworkReachability.NotReachable;
        Press(screen, "StartDataMigration");
        // The codes screen, the button filter and the migrating flag all stay off, so nothing was
        // registered.
        Assert.False(Showing(screen, "modelChangeingScreen"));
        Assert.False(Showing(screen, "buttonFilter"));
        Assert.False(game.SystemData.DataMigrationingFlag);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The same message, once online, registers the save.
        Press(screen, "StartDataMigration");
        Assert.True(Showing(screen, "modelChangeingScreen"));
        Assert.True(game.SystemData.DataMigrationingFlag);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WrongPasswordOrCancelledMigrationGetsNothing()
    {
        string oldDevice = SettingsScene.NewDevice();
        string[] idPassword = Export(oldDevice);
        string newDevice = NewDevice(oldDevice);
        Game game = SettingsScene.Boot(newDevice);
        // Picks "1111" when the real password is "0000", so the typed password always differs.
        DataMigrationManager screen = Import(idPassword[0], idPassword[1] == "0000" ? "1111" : "0000");
        Assert.True(Showing(screen, "DataMigrationErrorScreen"));
        Assert.Equal(SaveData.PlayerData.StartMoney, game.PlayerData.Money);

        // The old device cancels (yes on its confirmation): the backend record is deleted.
        screen = Restart(oldDevice);
        Assert.True(Engine.RunUntil(() => Showing(screen, "modelChangeingScreen"), 600));
        // Yes on the old device's cancel confirmation.
        screen.transform.Find("yes").GetComponent<tk2dButton>().Click();
        Assert.True(Engine.RunUntil(() => Showing(screen, "modelChangeStartScreen"), 600));
        Assert.False(Singleton<Game>.Instance.SystemData.DataMigrationingFlag);

        // A fresh device takes the store as it stands after the cancel, so the deleted record
        // cannot be found even with the right codes.
        newDevice = NewDevice(oldDevice);
        game = SettingsScene.Boot(newDevice);
        screen = Import(idPassword[0], idPassword[1]);
        Assert.True(Showing(screen, "DataMigrationErrorScreen"));
        Assert.Equal(SaveData.PlayerData.StartMoney, game.PlayerData.Money);
        Assert.Empty(Engine.Exceptions);
    }
}
