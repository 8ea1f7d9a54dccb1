using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The host's part for career and match play: the menu screens' objects, the result GUI a hole scene holds,
// and the end of a hole as the game makes it (the player's ball in at the strokes given, no shots played; the partners play theirs).
public static class CareerScene
{
    // A fresh world with the Title scene's lasting objects; hole scenes are built by HoleScene plus the result GUI.
    public static Game NewWorld()
    {
        GolfHost.NewWorld(Path.Combine(Path.GetTempPath(), "golf-career-" + Guid.NewGuid().ToString("N")));
        GolfHost.BuildTitleScene();
        HoleScene.CupZ = 20;   // the cup as far out as on the hole the partners' replays were written on
        Engine.SceneBuilder = scene =>
        {
            if (!scene.Contains("hole")) { GolfHost.BuildScene(scene); return; }
            // The hole's own objects come from the hole scene builder (tests/Golf.Tests/HoleScene.cs).
            DressUp();
            typeof(HoleScene).GetMethod("BuildHoleObjects", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
            // The partners (on holes with their replays) wear the girls' model as girls and carry a name label.
            var stage = UnityEngine.Object.FindObjectOfType<StageFlowBase>();
            foreach (var girl in (GameObject[])MenuScene.Get(stage, "player_girls")) girl.GetComponent<Player>().Gender_ = Player.Gender.Girl;
            new GameObject("OpponentNameCanvas_OnBallScreenPosition");
            var label = (GameObject)MenuScene.Get(stage, "opponentNameText_OnBallScreenPosition_Prefab");
            if (label.GetComponent<Text>() == null) { label.AddComponent<RectTransform>(); label.AddComponent<Text>(); label.AddComponent<CameraBillboard>(); }
            Engine.Build(ResultGui);
        };
        Engine.Run(30); // the Title scene's start settles (its fade done)
        return Singleton<Game>.Instance;
    }

    // The end of the current hole as the game makes it: once the player's turn has come, the player's ball is in at the
    // strokes against par given (the golfer's own stage clear, the game capping them at double par), the snapshot's OK
    // goes on, the partners play on to their cup-ins, and the last one in opens the result.
    public static void EndHole(int overPar)
    {
        var stage = Singleton<StageFlowBase>.Instance;
        var golfers = Array.ConvertAll(stage.PlayerKanrenArray, g => Singleton<ScoreManager>.Instance.GetAllScore().Find(s => s.playerName == g.PlayerName));
        var before = Array.ConvertAll(golfers, s => s.listScore.Count);
        HoleOut(overPar);
        // Each golfer's score is added as its hole ends; the last one's opens the result in the same step.
        Xunit.Assert.True(Engine.RunUntil(() => Array.TrueForAll(golfers, s => s.listScore.Count != before[Array.IndexOf(golfers, s)]), 30000));
    }

    // The player, on its turn, holes out in par + overPar strokes, and the snapshot's OK adds the player's hole.
    public static void HoleOut(int overPar)
    {
        var stage = Singleton<StageFlowBase>.Instance;
        var player = stage.PlayerPlayer;
        Xunit.Assert.True(Engine.RunUntil(() => player.IsTurnPlayer, 3000));
        player.ShotCount = stage.Par + overPar;
        player.StageClear(0f);
        Xunit.Assert.True(Engine.RunUntil(() => GameObject.Find("snapShotGUI") != null, 900));
        Singleton<InGameGUIManager>.Instance.SendMessage("OnPressOkButton");
    }

    // The result window's next button: on to the next hole's scene, run until its stage has started.
    public static void NextHole()
    {
        var old = Singleton<StageFlowBase>.Instance;
        Singleton<ResultGUIManager>.Instance.SendMessage("OnContinueButtonPressed");
        Xunit.Assert.True(Engine.RunUntil(() => Singleton<StageFlowBase>.Instance != null && Singleton<StageFlowBase>.Instance != old, 600));
        Engine.Run(3);
    }

    // The golfers' dress-up model parts (as the menu scenes load them), their skins with the face material and the club hand.
    static void DressUp()
    {
        MenuScene.Golfer(Player.Gender.Man, Engine.Prefab("DressUp").transform);
        for (int m = 0; m < 6; m++)
            for (int t = 0; t < 4; t++)
                foreach (var path in new[] { "Mesh/Dress_up/m_skin_", "Mesh/Dress_up_girl/g_skin_" })
                {
                    var prefab = Resources.Load<GameObject>(path + m.ToString("00") + "_" + t.ToString("00"));
                    foreach (var skin in prefab.GetComponentsInChildren<SkinnedMeshRenderer>(true))
                        skin.materials = new[] { new Material() };
                    HoleScene.At(prefab, "kosi/hara/mune/sakotuR/jyowanR/hijiR/teR/club_R");   // the club hand bone
                }
    }

    // The result GUI of a hole scene as far as the round's end needs it: the result windows, the career end
    // direction (inactive until started, as all the directions), the scorecards.
    static void ResultGui()
    {
        var gui = UnityEngine.Object.FindObjectOfType<ResultGUIManager>() ?? new GameObject("ResultGUIManager").AddComponent<ResultGUIManager>();
        Fill(gui);
        foreach (var name in new[] { "resultWindow", "finalResultWindow" })
        {
            var window = Fill((ResultWindow)MenuScene.Get(gui, name));
            var gauge = (GameObject)MenuScene.Get(window, "ExpGauge");
            Fill(gauge.GetComponent<ExpGauge>() ?? gauge.AddComponent<ExpGauge>());
            var lvUp = (GameObject)MenuScene.Get(window, "lvUpDialog");
            if (lvUp.GetComponent<PopUpDual>() == null) lvUp.AddComponent<PopUpDual>();
            var status = (GameObject)MenuScene.Get(window, "statusDialog");
            Fill(status.GetComponent<StatusEditGui>() ?? status.AddComponent<StatusEditGui>()).gameObject.SetActive(false);
        }
        var career = Fill((CarrierResultDirection)MenuScene.Get(gui, "carrierResultDirection"));
        GolfHost.Set(career, "npcOffset", new Vector3[2]);
        GolfHost.Set(career, "npcAngle", new float[2]);
        GolfHost.Set(career, "shareObject", Array.ConvertAll(Many<Transform>(career, "Share", 3), t => t.gameObject));
        GolfHost.Set(career, "npcName", Many<Text>(career, "NpcName", 2));
        GolfHost.Set(career, "npcScore", Many<UnityNumberCounter>(career, "NpcScore", 2));
        GolfHost.Set(career, "memberStrokeNum", Many<UnityNumberCounter>(career, "Stroke", 3));
        GolfHost.Set(career, "rankingUI", Many<tk2dSprite>(career, "Rank", 3));
        foreach (var name in new[] { "practiceResultDirection", "tournamentResultDirection", "carrierResultDirection", "m_MatchPlayResultGUI" })
        {
            var o = MenuScene.Get(gui, name);
            (o as GameObject ?? ((Component)o).gameObject).SetActive(false);
        }
        var cards = Fill(new GameObject("ScoreCardManager").AddComponent<ScoreCardManager>(), 2);
        // The match play card's nine hole rows, one under the other (the three-hole match shows the first three).
        var match = (MatchPlayScorecard)MenuScene.Get(cards, "matchPlayScorecard");
        var rows = Many<MatchPlayScore>(match, "Hole", 9);
        for (int i = 0; i < rows.Length; i++) { rows[i].transform.localPosition = new Vector3(0, -40 * i, 0); Fill(rows[i]); }
        GolfHost.Set(match, "matchPlayScore", rows);
        foreach (Transform card in cards.transform) card.gameObject.SetActive(false);
        foreach (var counter in UnityEngine.Object.FindObjectsOfType<UnityNumberCounter>())
            if (counter.GetComponent<Text>() == null) counter.gameObject.AddComponent<Text>().text = "0";
    }

    static T[] Many<T>(Component owner, string name, int n) where T : Component
    {
        var a = new T[n];
        for (int i = 0; i < n; i++)
        {
            var g = new GameObject(name + i);
            g.transform.SetParent(owner.transform, false);
            if (typeof(T) == typeof(UnityNumberCounter)) g.AddComponent<Text>().text = "0";   // the number it shows
            a[i] = g.AddComponent<T>();
        }
        return a;
    }

    // The career screens of MainMenu: round no's button on the career list, the round screen, the pairing (the
    // calls CarrierGUI makes on the round screen's start; its face pictures and course preview are art).
    public static (CareerRoundButton, PairingGUI) CareerMenu(int no)
    {
        CareerRoundButton button = null;
        PairingGUI pairing = null;
        Engine.Build(() =>
        {
            var career = new GameObject("careerScreen").AddComponent<CareerScreen>();
            var round = new GameObject("RoundScreen").AddComponent<RoundScreen>();
            career.roundScreen = round;
            GolfHost.Set(round, "careerScreen", career);
            Fill(career);
            Fill(round);
            round.m_CarrierInfo = new RoundScreen.CarrierInfomation[Game.CarrierRoundNum];
            for (int i = 0; i < round.m_CarrierInfo.Length; i++) round.m_CarrierInfo[i] = new RoundScreen.CarrierInfomation { m_RewardText = new string[0] };
            round.gameObject.SetActive(false);
            pairing = new GameObject("PairingGUI").AddComponent<PairingGUI>();
            pairing.m_RoundScreen = round;
            GolfHost.Set(pairing, "m_CharacterName", Many<Text>(pairing, "Name", Golf2Define.CareerModePlayerNum));
            GolfHost.Set(pairing, "m_Rank", Many<Text>(pairing, "Rank", Golf2Define.CareerModePlayerNum));
            GolfHost.Set(pairing, "m_Frame", Array.ConvertAll(Many<Transform>(pairing, "Frame", Golf2Define.CareerModePlayerNum), f => f.gameObject));
            GolfHost.Set(pairing, "m_FramePlayer", new GameObject("FramePlayer", typeof(RectTransform), typeof(RawImage)));
            GolfHost.Set(pairing, "m_FramePlayerOut", new GameObject("FramePlayerOut", typeof(RectTransform), typeof(RawImage)));
            Fill(pairing);
            pairing.gameObject.SetActive(false);
            button = new GameObject("RoundButton" + no).AddComponent<CareerRoundButton>();
            GolfHost.Set(button, "no", no);
            GolfHost.Set(button, "careerScreen", career);
            Fill(button);
        });
        return (button, pairing);
    }

    // The match play screens of MainMenu: the match choice and the opponent screen.
    public static (MatchPlayScreen, MatchPlayOpponentScreen) MatchPlayMenu()
    {
        MatchPlayScreen screen = null;
        MatchPlayOpponentScreen opponent = null;
        Engine.Build(() =>
        {
            screen = new GameObject("matchPlayScreen").AddComponent<MatchPlayScreen>();
            opponent = new GameObject("MatchPlayOpponentScreen").AddComponent<MatchPlayOpponentScreen>();
            GolfHost.Set(screen, "matchPlayOpponentScreen", opponent);
            GolfHost.Set(opponent, "matchPlayScreen", screen.gameObject);
            GolfHost.Set(opponent, "m_MatchPlayNpcMan", MenuScene.Golfer(Player.Gender.Man));
            GolfHost.Set(opponent, "m_MatchPlayNpcGirl", MenuScene.Golfer(Player.Gender.Girl));
            // The equipment confirmation the opponent screen opens once the preview hole is up: the player's model as man
            // and girl, the club and ball icons named as the sprite sheet's first ones.
            var confirm = new GameObject("EquipmentConfirmation").AddComponent<ConfirmationManager>();
            var model = new GameObject("modelObj");
            GolfHost.Set(confirm, "modelObj", model);
            GolfHost.Set(confirm, "modelMan", MenuScene.Golfer(Player.Gender.Man, model.transform));
            GolfHost.Set(confirm, "modelGirl", MenuScene.Golfer(Player.Gender.Girl, model.transform));
            GolfHost.Set(confirm, "matchPlayOpponentScreen", opponent);
            Fill(confirm, 0);
            foreach (var other in new[] { "courseSelectScreen", "carrierGUIScreen", "tournamentDetailScreen" })   // the other modes' screens, asleep
                ((Component)MenuScene.Get(confirm, other)).gameObject.SetActive(false);
            ((tk2dSprite)MenuScene.Get(confirm, "useClubSprite")).SetSprite("club_00");
            ((tk2dSprite)MenuScene.Get(confirm, "useBallSprite")).SetSprite("ball_00");
            confirm.gameObject.SetActive(false);
            GolfHost.Set(opponent, "m_EquipmentConfirmationWindow", confirm.gameObject);
            Fill(screen);
            Fill(opponent);
            opponent.gameObject.SetActive(false);
        });
        return (screen, opponent);
    }

    // Serialized object references left unset get blank placeholders (component ones filled depth levels down);
    // unset arrays of them become empty.
    public static T Fill<T>(T c, int depth = 1) where T : Component
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                var type = f.FieldType;
                if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()))
                {
                    if (f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                    continue;
                }
                bool component = typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;
                if (type != typeof(GameObject) && !component || (f.GetValue(c) as UnityEngine.Object) != null) continue;
                var g = new GameObject(f.Name);
                g.transform.SetParent(c.transform, false);
                if (!component) { f.SetValue(c, g); continue; }
                var made = type == typeof(Transform) ? g.transform : g.AddComponent(type);
                f.SetValue(c, made);
                if (made is UnityNumberCounter) { g.AddComponent<Text>().text = "0"; continue; }
                if (depth > 0 && made is MonoBehaviour) Fill(made, depth - 1);
            }
        return c;
    }
}
