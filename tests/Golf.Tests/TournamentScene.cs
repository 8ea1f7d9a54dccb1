using Xunit;
// Host's part for the tournament and par-keep tests: a fresh world with GolfHost's Title scene, the backend's
// own data, and the menu objects the tournament screens hold (blank placeholders for art).
using System;
using System.IO;
using System.Reflection;
using NCMB;
using UnityEngine;
using UnityEngine.UI;

static class TournamentScene
{
    public static void NewWorld()
    {
        GolfHost.NewWorld(Path.Combine(Path.GetTempPath(), "golf-tour-" + Guid.NewGuid().ToString("N")));
    }

    public static int DateKey(int daysAgo)
    {
        DateTime d = DateTime.UtcNow.AddDays(-daysAgo);
        return d.Year * 10000 + d.Month * 100 + d.Day;
    }

    // A record the backend holds before the game asks (key, value, key, value, ...).
    public static NCMBObject Backend(string className, params object[] kv)
    {
        NCMBObject o = new NCMBObject(className);
        for (int i = 0; i < kv.Length; i += 2) o[(string)kv[i]] = kv[i + 1];
        o.SaveAsync();
        return o;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return GolfHost.Blank(name, true, parent).AddComponent<T>();
    }

    // The Title scene (GolfHost); returns its error dialog when the start-up sync with the backend has ended.
    public static NetworkErrorDialog Boot()
    {
        GolfHost.BuildTitleScene();
        Engine.RunUntil(() => !Singleton<NCMBEventManager>.Instance.IsSyncConnecting(), 300);
        return Singleton<NCMBEventManager>.Instance.GetComponentInChildren<NetworkErrorDialog>(true);
    }

    // The menu's manager with the screens the tournament path holds. Its own Start/Update are left out (the host
    // object stays inactive): the main menu's 3D character has no stand-in, so the tests call the handlers.
    public static MainMenuManager Menu()
    {
        MainMenuManager menu = null;
        Engine.Build(() =>
        {
            GameObject host = new GameObject("MainMenuManager");
            host.SetActive(false);
            menu = host.AddComponent<MainMenuManager>();
            MainMenuScreen screen = Add<MainMenuScreen>("MainMenuScreen", host.transform);
            GolfHost.Set(menu, "mainMenuScreen", screen.gameObject);
            GolfHost.Set(screen, "spriteTournament00", Add<tk2dSprite>("Tournament00", screen.transform));
            GolfHost.Set(screen, "spriteTournament01", Add<tk2dSprite>("Tournament01", screen.transform));
            GolfHost.Set(screen, "spriteTournament_end00", GolfHost.Blank("End00", false, screen.transform));
            GolfHost.Set(screen, "spriteTournament_end01", GolfHost.Blank("End01", false, screen.transform));
            screen.UpdateTournamentSprite();    // as its OnEnable does when the menu shows
            ModeInfoDialog info = Add<ModeInfoDialog>("ModeInfoDialog");
            info.m_SpriteTitle = Add<tk2dSprite>("Title", info.transform);
            info.m_AutoTextSetter = Add<Text>("Message", info.transform).gameObject.AddComponent<AutoTextSetter>();
            info.OkButton = new GameObject("Ok");
            info.YesButton = new GameObject("Yes");
            info.NoButton = new GameObject("No");
            menu.m_ModeInfoDialog = info;
        });
        return menu;
    }

    // A tournament detail screen, asleep, with its round-info texts (built inside Engine.Build).
    static TournamentDetailScreen DetailScreen(string name, MainMenuManager menu)
    {
        TournamentDetailScreen detail = Add<TournamentDetailScreen>(name);
        detail.gameObject.SetActive(false);
        Transform canvas = GolfHost.Blank("RoundInfoCanvas", true, detail.transform).transform;
        foreach (string t in new[] { "WindAveText", "FirstText", "SecondText", "ThirdText", "FourthText", "FifthText", "AllText" })
            Add<Text>(t, canvas);
        GolfHost.Set(detail, "mainMenuManager", menu);
        GolfHost.Set(detail, "tournamentSelectScreen", GolfHost.Blank("TournamentSelectScreen", false).AddComponent<TournamentSelectScreen>());
        return detail;
    }

    // The menu's tournament detail screen (its texts and pictures blank placeholders), which StartTournament opens.
    public static TournamentDetailScreen Detail(MainMenuManager menu)
    {
        TournamentDetailScreen detail = null;
        Engine.Build(() =>
        {
            detail = DetailScreen("TournamentDetailScreen", menu);
            HoleScene.Fill(detail, 1);
            foreach (var counter in detail.GetComponentsInChildren<UnityNumberCounter>(true)) counter.gameObject.AddComponent<Text>();
            GolfHost.Set(menu, "tournamentDetailScreen", detail);
        });
        return detail;
    }

    // From the menu into the first tournament's hole: the menu's entry (its login bonus check) reads the server time and
    // the event again, the thumbnail opens the detail screen, and its member scene leaves the introduction set.
    static void StartFromMenu(Game game)
    {
        NCMBEventManager ncmb = Singleton<NCMBEventManager>.Instance;
        ncmb.GetNiftyBonusTime();
        Assert.True(Engine.RunUntil(() => !ncmb.IsSyncConnecting(), 300));
        MainMenuManager menu = Menu();
        TournamentDetailScreen detail = Detail(menu);
        menu.OnPressTournamentShortCutButton(0);
        Assert.True(Engine.RunUntil(() => !ncmb.IsSyncConnecting(), 300));
        menu.StartTournament();
        Assert.True(detail.gameObject.activeSelf);
        detail.TournamentInit();
        game.CourseIntroduction = true;   // as the detail screen's member scene (TournamentDetailScreen.MemberScene) leaves it
        game.GameStart();
        Assert.True(Engine.RunUntil(() => Singleton<StageFlowBase>.Instance != null, 600));
    }

    // A new world on day `day` of the event (the menu's first tournament is that day's), five players' results of the
    // day on the backend (named name0..name4, the i-th with best(i), ranked as the game ranks it), then from the menu
    // into the tournament's hole (ParKeepHoles' scenes).
    public static Game StartOnDay(int day, string name, Func<int, int> best)
    {
        Game game = CareerScene.NewWorld();
        ParKeepHoles();
        Backend("Event", "StartDate", DateKey(day), "LastDay", 30, "State", 0);
        for (int i = 0; i < 5; i++)
            Backend("EventRanking", "EventNo", day, "ProfileId", "p" + i, "Name", name + i, "NpcId", -1,
                "BestScore", best(i), "GoodPlayPoint", 0, "RankingScore", NCMBEventManager.RankingScore(day, best(i), 0));
        StartFromMenu(game);
        return game;
    }

    // The hole scenes (CareerScene's builder) with the par-keep and tournament scorecards' header tabs (a button with its
    // collider) and the tournament's end direction with its three places (names, counters, panels).
    static void ParKeepHoles()
    {
        Action<string> build = Engine.SceneBuilder;
        Engine.SceneBuilder = scene =>
        {
            build(scene);
            if (!scene.Contains("hole")) return;
            foreach (string card in new[] { "parKeepScorecard", "tournamentScorecard" })
                ((tk2dSprite)HoleScene.Get(HoleScene.Get(UnityEngine.Object.FindObjectOfType<ScoreCardManager>(), card), "headerMain")).gameObject.AddComponent<BoxCollider>();
            var end = (TournamentResultDirection)HoleScene.Get(UnityEngine.Object.FindObjectOfType<ResultGUIManager>(), "tournamentResultDirection");
            foreach (var f in typeof(TournamentResultDirection).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                if (f.IsDefined(typeof(SerializeField), false) && f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    f.SetValue(end, Array.CreateInstance(f.FieldType.GetElementType(), 3));
            GolfHost.Set(end, "npcOffset", new Vector3[2]);
            GolfHost.Set(end, "npcAngle", new float[2]);
            HoleScene.Fill(end, 0);
            foreach (var counter in end.GetComponentsInChildren<UnityNumberCounter>(true)) counter.gameObject.AddComponent<Text>();
        };
    }

    // The menu's finished-tournament list (FinishIndexGUI, five thumbnails each with its FinishTournamentButton), the
    // finished tournament's detail screen, the reward screen and the profile's trophy tab.
    public static FinishTournamentButton[] FinishScreens(MainMenuManager menu, out TournamentReward reward, out TrophyTab trophies)
    {
        FinishTournamentButton[] buttons = new FinishTournamentButton[FinishIndexGUI.FinishTournamentIndexMax];
        TournamentReward rewardScreen = null;
        TrophyTab tab = null;
        Engine.Build(() =>
        {
            GameObject list = GolfHost.Blank("FinishIndexGUI", false);
            rewardScreen = Add<TournamentReward>("TournamentReward");
            rewardScreen.gameObject.SetActive(false);
            HoleScene.Fill(rewardScreen);
            TournamentDetailScreen detail = DetailScreen("EndTournamentDetailScreen", menu);
            HoleScene.Fill(detail);
            for (int i = 0; i < buttons.Length; i++)
            {
                tk2dSprite thum = Add<tk2dSprite>("Event_thum", GolfHost.Blank("Event0" + (i + 1), true, list.transform).transform);
                thum.gameObject.AddComponent<BoxCollider>();
                tk2dButton press = thum.gameObject.AddComponent<tk2dButton>();
                press.targetObject = thum.gameObject;
                press.messageName = "tournamentThumPressed";
                buttons[i] = thum.gameObject.AddComponent<FinishTournamentButton>();
                buttons[i].m_FinishIndex = i;
                GolfHost.Set(buttons[i], "m_FinishIndexScreenGUI", list);
                GolfHost.Set(buttons[i], "m_RewardScreenGUI", rewardScreen.gameObject);
                GolfHost.Set(buttons[i], "m_EndTournamentDetailScreen", detail.gameObject);
            }
            HoleScene.Fill(list.AddComponent<FinishIndexGUI>());
            GolfHost.Set(menu, "m_TournamentExit", list);
            tab = Add<TrophyTab>("TrophyTab");
            tab.m_Trophy = new tk2dSprite[12];
            tab.m_TrophyNum = new Text[12];
            HoleScene.Fill(tab);
        });
        reward = rewardScreen;
        trophies = tab;
        return buttons;
    }

    // The hole scene's result screen with the final result window that shows the rank read back.
    public static ResultGUIManager Result()
    {
        ResultGUIManager result = null;
        Engine.Build(() =>
        {
            result = Add<ResultGUIManager>("ResultGUIManager");
            ResultWindow final = Add<ResultWindow>("FinalResultWindow", result.transform);
            GolfHost.Set(final, "rankNum", new[] { Add<Text>("Rank", final.transform).gameObject.AddComponent<UnityNumberCounter>() });
            HoleScene.Fill(final, 1);
            GolfHost.Set(result, "finalResultWindow", final);
        });
        Engine.Run(1);  // its Start hides the screen until Open
        return result;
    }
}
