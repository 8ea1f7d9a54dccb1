using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The host's part of a hole scene ("hole001".. / "map2_hole001"..): builds the objects the scene would hold,
// with the table values from assets/tables, blank placeholders for art. Entry: HoleScene.Build(mode, course, hole).
public static class HoleScene
{
    // A fresh world (GolfHost's) whose scene builder also makes the hole scenes (with the practice scorecards).
    public static void NewWorld()
    {
        GolfHost.NewWorld(Path.Combine(Path.GetTempPath(), "golf-hole-" + Guid.NewGuid().ToString("N")));
        Engine.SceneBuilder = name => { if (name.Contains("hole")) { BuildHoleObjects(); PracticeScorecard(); } else GolfHost.BuildScene(name); };
        CupZ = 330;
    }

    // How far the cup lies from the tee, straight ahead, in the green's middle; a test may set it before Build.
    public static float CupZ;

    static void LoadTable(object target) { GolfHost.Fill(target); }

    public static T Add<T>(GameObject go) where T : Component
    {
        var c = go.AddComponent<T>();
        LoadTable(c);
        return c;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    // A blank 2D art placeholder.
    static GameObject Sprite(GameObject parent, string name) { return Sprite(Child(parent, name)); }
    static GameObject Sprite(GameObject g) { g.AddComponent<tk2dSprite>(); return g; }

    public static object Get(object obj, string field) { return GolfHost.Get(obj, field); }
    static void Set(object obj, string field, object value) { GolfHost.Set(obj, field, value); }

    // What the engine gives a scene object's serialized fields that this host leaves unset: serializable plain classes are
    // made, references to the scene's managers (Singleton<T>) point at them, other GameObject/component references and
    // array slots get blank placeholder children (no renderers), filled the same way down to the given depth.
    public static void Fill(Component c, int depth = 2)
    {
        for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsDefined(typeof(NonSerializedAttribute), true)) continue;
                var et = f.FieldType.GetElementType();
                if (et != null && (et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et)))
                {
                    var arr = (Array)f.GetValue(c);
                    if (arr == null) f.SetValue(c, Array.CreateInstance(et, 0));
                    else for (int i = 0; i < arr.Length; i++)
                            if (arr.GetValue(i) as UnityEngine.Object == null && !et.IsAbstract && !typeof(Renderer).IsAssignableFrom(et))
                            {
                                var e = Child(c.gameObject, f.Name + i);
                                arr.SetValue(et == typeof(GameObject) ? (object)Sprite(e) : e.AddComponent(et), i);
                            }
                    continue;
                }
                if (f.GetValue(c) == null && f.FieldType.IsClass && f.FieldType.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)
                    && f.FieldType != typeof(string) && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                {
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    continue;
                }
                var cur = f.GetValue(c) as UnityEngine.Object;
                if (cur != null) continue;
                if (f.FieldType == typeof(GameObject)) f.SetValue(c, Sprite(c.gameObject, f.Name));
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && !typeof(Renderer).IsAssignableFrom(f.FieldType))
                {
                    var found = IsSingleton(f.FieldType) ? UnityEngine.Object.FindObjectOfType(f.FieldType) : null;
                    if (found != null) { f.SetValue(c, found); continue; }
                    var g = Child(c.gameObject, f.Name);
                    g.SetActive(false); // wakes once its own fields are set, as a prefab's part does
                    if (typeof(Button).IsAssignableFrom(f.FieldType) || typeof(tk2dButton).IsAssignableFrom(f.FieldType)) g.AddComponent<BoxCollider>();
                    var made = f.FieldType == typeof(Transform) ? g.transform : g.AddComponent(f.FieldType);
                    f.SetValue(c, made);
                    if (depth > 0 && made is MonoBehaviour) Fill(made, depth - 1);
                    g.SetActive(true);
                }
            }
    }

    // A scene part whose own children the code looks up by name: made asleep, its fields filled, shaped, then woken.
    // Fields given as name/value pairs are set before the filling.
    public static T Part<T>(Component owner, string field, Action<T> shape = null, params object[] preset) where T : Component
    {
        var g = Child(owner.gameObject, field);
        g.SetActive(false);
        var c = g.AddComponent<T>();
        for (int i = 0; i < preset.Length; i += 2) Set(c, (string)preset[i], preset[i + 1]);
        Fill(c, 1);
        if (shape != null) shape(c);
        if (field != null) Set(owner, field, c);
        g.SetActive(true);
        return c;
    }

    // The child at a slash path under root, made where missing.
    public static GameObject At(GameObject root, string path)
    {
        var t = root.transform;
        foreach (var n in path.Split('/')) t = t.Find(n) ?? Child(t.gameObject, n).transform;
        return t.gameObject;
    }

    static bool IsSingleton(Type t)
    {
        for (; t != null; t = t.BaseType) if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Singleton<>)) return true;
        return false;
    }

    // The Title scene's lasting objects (GolfHost's), run until the title has settled, with DebugParams' balance values from assets/tables/DebugParams.json.
    public static Game BuildGame()
    {
        GolfHost.BuildTitleScene();
        LoadTable(Singleton<DebugManager>.Instance.DebugParams);
        Engine.RunUntil(GolfHost.TitleTakesTaps, 600);
        return Singleton<Game>.Instance;
    }

    // A golf ball's radius: the Ball's own radius (its cup tests, the lift onto the tee) and its colliders'. The ball's and
    // the green's friction: a putt slows about as the game's putter power (PlayerKanrenMatomari.GetPatterPowerRate) expects.
    const float R = 0.0214f, F = 0.045f;
    static GameObject BallPrefab()
    {
        var p = Engine.Prefab("ball_00");
        p.tag = "Ball";
        // Its mass makes the weight the ball gives itself each step (9.81 × 0.02 × 6.12 / mass) the 9.81 its trail predicts.
        p.AddComponent<Rigidbody>().mass = 0.1224f;
        var trig = p.AddComponent<SphereCollider>();
        trig.isTrigger = true; trig.radius = R;
        p.AddComponent<TrailRenderer>();
        var shadow = Child(p, "shadow");
        shadow.AddComponent<MeshRenderer>();
        shadow.AddComponent<RoundShadow>();
        var solid = Child(p, "ball_00");
        var solidCollider = solid.AddComponent<SphereCollider>();
        solidCollider.radius = R;
        solidCollider.material = new PhysicMaterial("ball") { dynamicFriction = F, staticFriction = F };
        solid.AddComponent<MeshRenderer>();
        var ball = p.AddComponent<Ball>();
        var effects = (GameObject[])Get(ball, "effetPrefabs");
        for (int i = 0; i < effects.Length; i++) effects[i] = Engine.Prefab("effect" + i);
        Fill(ball);
        Set(ball, "radius", R);
        return p;
    }

    static GameObject ClubPrefab()
    {
        var p = Engine.Prefab("club");
        var sel = Child(p, "ClubSelecter");
        foreach (var n in new[] { "wood00", "iron00", "patter00" }) Child(sel, n).AddComponent<MeshRenderer>();
        Add<ClubSelecter>(sel);
        return p;
    }

    // The dress-up model parts PlayerModelCustom loads from Resources: blank meshes with an Animator and their model and
    // colour variants as children (m_glove_01_00, g_skin_00_01, ...); the skin holds the club hand bone.
    public static void ModelParts()
    {
        foreach (var dir in new[] { "Dress_up/m_", "Dress_up_girl/g_" })
            foreach (var part in new[] { "tops", "bottoms", "glove", "hat", "glasses", "hair", "skin" })
                for (int m = 0; m < 6; m++)
                    for (int t = 0; t < 4; t++)
                    {
                        var p = (GameObject)Resources.Load("Mesh/" + dir + part + "_" + m.ToString("00") + "_" + t.ToString("00"), typeof(GameObject));
                        if (p.GetComponent<Animator>() != null) continue;
                        p.AddComponent<Animator>();
                        p.AddComponent<SkinnedMeshRenderer>();
                        for (int n = 0; n < 4; n++)
                            foreach (var v in n == 0 ? new[] { "00_00" } : new[] { n.ToString("00") + "_00", "00_" + n.ToString("00") })
                                Child(p, dir.Substring(dir.Length - 2) + part + "_" + v).AddComponent<SkinnedMeshRenderer>().materials = new[] { new Material() };
                        var bone = p;
                        if (part == "skin") foreach (var n in "kosi/hara/mune/sakotuR/jyowanR/hijiR/teR/club_R".Split('/')) bone = Child(bone, n);
                    }
    }

    static GameObject PlayerPrefab(string name)
    {
        var p = Engine.Prefab(name);
        p.AddComponent<CharacterController>();
        Child(p, "model").AddComponent<Animator>();
        var model = Child(p, "mancustom").AddComponent<PlayerModelCustom>();
        model.animControllers = new RuntimeAnimatorController[2];
        var player = p.AddComponent<Player>();
        Set(player, "playerModelCustom", model);
        var tee = Child(p, "tee");
        tee.AddComponent<Rigidbody>().useGravity = false;
        Set(player, "tee", tee.AddComponent<Tee>());
        Fill(player);
        // Its cameras, each with its listener: the ball's, the hole end's, the idle one it has as a partner.
        foreach (var n in new[] { "ballCamera", "gameEndCamera", "opponentOnly_IdleCamera" })
        {
            var o = Get(player, n);
            var cam = o as GameObject ?? ((Component)o).gameObject;
            if (cam.GetComponent<Camera>() == null) cam.AddComponent<Camera>();
            cam.AddComponent<AudioListener>();
        }
        return p;
    }

    static GameObject Ground(GameObject map, string name, Ground.Type type, Vector3 center, Vector3 size)
    {
        var g = Child(map, name);
        g.layer = LayerMask.NameToLayer("Ground");
        g.transform.position = center;
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.material = new PhysicMaterial(type.ToString());
        if (type == global::Ground.Type.Green) box.material.dynamicFriction = box.material.staticFriction = F;
        Set(g.AddComponent<Ground>(), "type", type);
        return g;
    }

    // A player's in-round animations: the score banners (good: albatross..par, bad: bogey..), the game-start banner.
    static ProductionManager Production(GameObject go)
    {
        var pm = go.AddComponent<ProductionManager>();
        GameObject[] Banners(string name, int n, Type anim)
        {
            var a = new GameObject[n];
            for (int i = 0; i < n; i++) { (a[i] = Child(go, name + i)).AddComponent(anim); a[i].AddComponent<tk2dSprite>(); }
            return a;
        }
        // The lie banners (fairway.., on the green) fade in and hand the ball back to the manager when done.
        GameObject Fader(string name)
        {
            var g = Child(go, name);
            g.AddComponent<MeshRenderer>();
            var f = g.AddComponent<SpriteFader>();
            Set(f, "fadeSeconds", 0.3f);
            Set(f, "fadableMaterial", new Material());
            Set(f, "targetObject", go);
            Set(f, "methodName", "EndGroundTypeAnimation");
            g.SetActive(false);
            return g;
        }
        // Out of bounds and water: a banner per golfer gender falls in, then hands the golfer back to the manager.
        FallBouncingAnimation[] Falls(string name, string method)
        {
            var a = new FallBouncingAnimation[2];
            for (int i = 0; i < a.Length; i++)
            {
                var g = Child(go, name + i);
                g.AddComponent<AutoScaleSpriteXY>();
                a[i] = g.AddComponent<FallBouncingAnimation>();
                Set(a[i], "targetObject", go);
                Set(a[i], "methodName", method);
                g.SetActive(false);
            }
            return a;
        }
        Set(pm, "OBAnimations", Falls("ob", "EndOBAnimation"));
        Set(pm, "waterHazardAnimations", Falls("water", "EndWaterHazardAnimation"));
        var lies = new GameObject[5];
        for (int i = 0; i < lies.Length; i++) lies[i] = Fader("lie" + i);
        Set(pm, "groundTypeAnimations", lies);
        Set(pm, "onGreenAnimation", Fader("onGreen"));
        Sprite(go, "skipButton").AddComponent<BoxCollider>();   // the partners' skip button, its taps turned on and off
        Set(pm, "skipButton", go.transform.Find("skipButton").gameObject);
        Set(pm, "goodStrokeScoreAnimations", Banners("good", 4, typeof(ScaleBouncingAnimation)));
        Set(pm, "badStrokeScoreAnimations", Banners("bad", 5, typeof(FallBouncingAnimation)));
        Set(pm, "shotMeetResultAnimations", Banners("meet", (int)MeetGuiBehaviour.MeetLevels.NUM, typeof(ScaleBouncingAnimation)));
        // The round's start banner and the near-pin tournament's own, asleep until shown; both hand the start back to the manager.
        foreach (var n in new[] { "gameStart", "nearPinStart" })
        {
            var start = Child(go, n);
            start.AddComponent<AutoScaleSpriteXY>();
            var fall = start.AddComponent<FallBouncingAnimation>();
            Set(fall, "targetObject", go);
            Set(fall, "methodName", "EndGameStartAnimation");
            Set(pm, n, fall);
            start.SetActive(false);
        }
        Fill(pm);
        return pm;
    }

    // The round's item tab and its use/buy windows (ItemWindow.Manager, UseWindow, BuyWindow).
    static void ItemWindows()
    {
        var tab = new GameObject("AddressItemWindow");
        var manager = Child(tab, "ItemWindowManager").AddComponent<ItemWindow.Manager>();
        var use = Child(manager.gameObject, "UseWindow").AddComponent<ItemWindow.UseWindow>();
        var buy = Child(manager.gameObject, "BuyWindow").AddComponent<ItemWindow.BuyWindow>();
        Set(manager, "useWindow", use);
        Set(manager, "buyWindow", buy);
        Set(manager, "syouhiItemProductTable", Add<SyouhiItemProductTable>(tab));
        Set(use, "manager", manager);
        Set(buy, "manager", manager);
        Set(buy, "nextWindow_Use", use);
        buy.m_ItemInfoTable = tab;
        var enough = Child(manager.gameObject, "Item_Enough");   // wakes with its manager set: the shop's limit of 99
        enough.SetActive(false);
        At(enough, "Frame/ItemWindowCanvas/Message").AddComponent<UnityEngine.UI.Text>();
        var limit = enough.AddComponent<Item_EnoughWindow>();
        limit.manager = manager;
        Set(buy, "Item_Enough", limit);
        enough.SetActive(true);
        var counts = new UnityEngine.UI.Text[5];
        for (int i = 0; i < counts.Length; i++) counts[i] = Child(tab, "Count" + i).AddComponent<UnityEngine.UI.Text>();
        var address = tab.AddComponent<AddressItemWindow>();
        Set(address, "manager", manager);
        Set(address, "ownedCountTexts", counts);
        use.m_AddressItemWindow = address;
        // The window it opens when the coins are short, closed, with its message.
        var coins = Window<ItemWindow.CoinNotEnoughWindow>(manager.gameObject, "CoinNotEnoughWindow");
        Set(buy, "nextWindow_CoinNotEnough", coins);
        foreach (var c in new Component[] { address, manager, use, buy, coins }) Fill(c, 0);
    }

    static T Window<T>(GameObject parent, string name) where T : Component
    {
        var w = Child(parent, name);
        w.SetActive(false);
        At(w, "Frame/ItemWindowCanvas/Message").AddComponent<UnityEngine.UI.Text>();
        return w.AddComponent<T>();
    }

    // A row of a score panel (a serializable struct): an object with its frame sprite, its texts and counters on a canvas
    // under it (the frame is found from the name's grandparent), its other objects beside them.
    static object Row(Type type, GameObject parent, string name)
    {
        var row = Child(parent, name);
        var frame = Child(row, "frame").AddComponent<tk2dSprite>();
        var canvas = Child(row, "Canvas");
        var r = Activator.CreateInstance(type);
        foreach (var f in type.GetFields())
        {
            if (f.Name == "frame") f.SetValue(r, frame);
            else if (f.FieldType == typeof(GameObject)) f.SetValue(r, Child(row, f.Name));
            else if (f.FieldType.IsArray) f.SetValue(r, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            else
            {
                var g = Child(canvas, f.Name);
                if (f.FieldType != typeof(UnityEngine.UI.Text)) g.AddComponent<UnityEngine.UI.Text>();
                f.SetValue(r, g.AddComponent(f.FieldType));
            }
        }
        return r;
    }

    // The hole scene's scorecards (ScoreCardManager), asleep: the practice card with its nine hole rows, their counters' texts.
    public static PracticeScorecard PracticeScorecard()
    {
        var manager = new GameObject("ScoreCardManager").AddComponent<ScoreCardManager>();
        var card = Part<PracticeScorecard>(manager, "practiceScorecard", c =>
        {
            var rows = new PracticeScore[9];
            for (int i = 0; i < rows.Length; i++) Fill(rows[i] = Child(c.gameObject, "hole" + i).AddComponent<PracticeScore>(), 0);
            Set(c, "practiceScore", rows);
            ((tk2dSprite)Get(c, "headerMain")).gameObject.AddComponent<BoxCollider>();
            foreach (var counter in c.GetComponentsInChildren<UnityNumberCounter>(true)) counter.gameObject.AddComponent<UnityEngine.UI.Text>();
        });
        Fill(manager, 1);
        foreach (Transform c in manager.transform) c.gameObject.SetActive(false);
        return card;
    }

    // Builds the hole scene (after BuildGame): tee at the origin facing +z, a fairway to the green and the cup.
    // The hole list comes from YardTable as CourseSelect makes it, and Game.GameStart loads the hole scene.
    public static StageFlowBase Build(GameModes mode, int course = 0, int hole = 0)
    {
        var game = Singleton<Game>.Instance;
        game.GameMode = mode;
        game.CurrentCourseType = (CourseSelect.CourseTypes)course;
        game.InitializeHoleList(Utility.FindYardTable().GetCourseInfos(course));
        game.ContinuityHoleCount = hole;
        game.CourseIntroduction = true;   // as the course select's member scene (CourseSelect.MemberScene) leaves it
        ModelParts();
        var before = UnityEngine.Object.FindObjectOfType<StageFlowBase>();   // a hole played before this one
        game.GameStart();
        Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<StageFlowBase>() is StageFlowBase s && s != before, 600);
        var stage = Singleton<StageFlowBase>.Instance;
        // The hole introduction reseeds Random from the device's clock; the host's device gives it a fixed seed then.
        var intro = UnityEngine.Object.FindObjectOfType<HoleIntroductionGuiManager>();
        Engine.RunUntil(() => !string.IsNullOrEmpty(intro.m_HoleNumber.text), 600);
        UnityEngine.Random.InitState(1);
        Engine.RunUntil(() => (bool)Get(stage, "holeIntroductionHasFinished"), 600);
        Engine.Run(2);
        return stage;
    }

    public static void BuildHoleObjects()
    {
        StageFlowBase stage = null;
        {
            GolfHost.SceneGame();
            var map = new GameObject("map_hole");
            var col = Child(map, "colision_map");
            Ground(col, "tee", global::Ground.Type.Fairway, new Vector3(0, -0.5f, (CupZ - 20) / 2 - 5), new Vector3(60, 1, CupZ - 10));
            Ground(col, "green", global::Ground.Type.Green, new Vector3(0, -0.5f, CupZ), new Vector3(40, 1, 40));
            var cup = Child(map, "null_cup_000");
            cup.tag = "Goal";
            cup.transform.position = new Vector3(0, 0, CupZ);
            cup.transform.localScale = new Vector3(0.156f, 1, 0.156f);   // the hole's width: the trigger box the stage adds fills it
            cup.AddComponent<GoalPoint>();
            var art = Child(map, "map");
            Child(art, "ground").AddComponent<MeshRenderer>();
            var cupArt = Child(art, "cup_000");
            cupArt.tag = "CupRenderer";
            cupArt.AddComponent<MeshRenderer>();
            Child(map, "cup_000").tag = "CupCollider";
            // The course's bounds: a ball leaving them is out of bounds.
            var bounds = Child(map, "InBounds");
            bounds.tag = "InBounds";
            bounds.transform.position = new Vector3(0, 40, CupZ / 2);
            var inside = bounds.AddComponent<BoxCollider>();
            inside.isTrigger = true;
            inside.size = new Vector3(120, 100, CupZ + 80);
            var tee = Child(map, "null_tee");
            tee.AddComponent<StartPoint>();

            // The scene's managers first, so that references to them resolve to these.
            var gauge = new GameObject("MeetGaugeStuff").AddComponent<MeetGuiBehaviour>();
            var meet = gauge.gameObject;
            var spin = new GameObject("SpinGaugeManager").AddComponent<SpinGaugeManager>();
            // The round's GUI (GameGUI) with its main part and that part's idle GUI, which CourseManager finds by name.
            var gui = new GameObject("GameGUI").AddComponent<InGameGUIManager>();
            var idle = Child(Child(gui.gameObject, "Main"), "Idle");
            Set(gui, "mainGUI", idle.transform.parent.gameObject);
            var managers = new Component[] { gauge, spin, gui, new GameObject("DependencyProc").AddComponent<DependencyProc>(),
                new GameObject("ScoreManager").AddComponent<ScoreManager>(), new GameObject("IdleGuiManager").AddComponent<IdleGuiManager>() };
            var playerCamera = new GameObject("PlayerCamera");
            playerCamera.AddComponent<Camera>();
            playerCamera.AddComponent<AudioListener>();
            playerCamera.AddComponent<PlayerCamera>();
            // The wind panel (the scene's WindManager object): its number and unit, the 3D arrow with its scrolling texture.
            var wind = new GameObject("WindManager").AddComponent<WindGuiManager>();
            wind.numberText = Child(wind.gameObject, "number").AddComponent<UnityEngine.UI.Text>();
            Set(wind, "unit", Child(wind.gameObject, "unit").AddComponent<UnityEngine.UI.Text>());
            var arrow = Child(wind.gameObject, "windDirectionIcon3d");
            Child(arrow, "wind_00").AddComponent<MeshRenderer>().material = new Material();
            Set(wind, "windDirectionIcon3d", arrow);
            new GameObject("MeetDelayCounter").AddComponent<MeetDelayCounter>();
            new GameObject("GroundManager").AddComponent<GroundManager>();
            var guiCam = new GameObject("GUICamera");
            guiCam.AddComponent<Camera>();
            guiCam.AddComponent<tk2dCamera>();
            Utility.OnHolePlayInitialize();   // Utility's GUI camera, as the Title scene's first use of it caches one
            Add<MeetHoseiTable>(meet);
            Add<ClubSetHoseiTable>(new GameObject("ClubSetHoseiTable"));
            Add<BlurHoseiTable>(new GameObject("BlurHoseiTable"));
            Add<GameEndCameraSettingTable>(new GameObject("GameEndCameraSettingTable"));

            foreach (var bar in new[] { "meetGauge_NiceShotBar", "meetGauge_PerfectShotBar" })
            {
                var b = Child(meet, bar);
                foreach (var n in new[] { "Inside:L", "Inside:R", "LeftSide", "RightSide" }) Child(b, n).AddComponent<BoxCollider>();
                Set(gauge, bar, b);
            }
            var introGui = Child(gui.gameObject, "HoleIntroductionGui").AddComponent<HoleIntroductionGuiManager>();
            var holes = new HoleIntroductionGuiManager.HoleNumber[9];
            for (int i = 0; i < holes.Length; i++)
                holes[i] = new HoleIntroductionGuiManager.HoleNumber { frameHole = Child(introGui.gameObject, "frame" + i).AddComponent<tk2dSprite>(), holeNum = Child(introGui.gameObject, "num" + i).AddComponent<UnityEngine.UI.Text>() };
            Set(introGui, "hole", holes);
            Fill(introGui, 0);
            Set(gui, "holeIntroductionGui", introGui.gameObject);
            var pms = new ProductionManager[3];
            for (int i = 0; i < 3; i++) pms[i] = Production(Child(gui.gameObject, "ProductionManager" + i));
            Set(gui, "productionManagers", pms);
            Part<GroundSlope>(managers[3], "groundSlope", c =>
            {
                foreach (var ground in new[] { "rough", "green", "bunker" })
                {
                    var obj = (GameObject)Get(c, ground + "Obj");
                    foreach (var n in new[] { "ball", "grass/grass_n", "grass/grass_s", "grass/grass_e", "grass/grass_w" }) At(obj, n);
                    At(obj, char.ToUpper(ground[0]) + ground.Substring(1) + ":set").AddComponent<SkinnedMeshRenderer>();
                }
            });
            var height = Part<HeightDifferenceDisplay>(managers[3], "heightDifferenceDisplay", c => ((GameObject)Get(c, "sign")).AddComponent<tk2dSprite>());
            var trail = Part<ParabolaTrail>(managers[5], "parabolaTrail", c =>
            {
                c.gameObject.AddComponent<LineRenderer>();
                At(c.gameObject, "EndTrail").AddComponent<LineRenderer>();
                var area = (GameObject)Get(c, "landingArea");
                area.AddComponent<MeshRenderer>();
                HoleScene.Fill(area.AddComponent<LandingArea>(), 0);
            }, "heightDifferenceDisplay", height);
            trail.name = "ParabolaTrail";
            Set(managers[3], "debug_BlurParabolaTrail", trail);
            Part<ShotAreaButton>(gui, "shotArea", c =>
            {
                ((Transform)Get(c, "cursorSprite")).gameObject.AddComponent<tk2dButton>();
                ((Component)Get(c, "shotAreaButton")).gameObject.AddComponent<AutoScaleSpriteXY>();
                // The shot button grows and shrinks back on a press; it is the one the idle shows and hides.
                var shot = (Button)Get(c, "shotButton");
                Set(shot, "scaleTimeSeconds", 0.1f);
                Set(shot, "targetScale", 1.2f);
                Set(managers[5], "shotButton", shot.gameObject);
            }, "parabolaTrail", trail, "meetGui", gauge);
            // The idle's camera gauge with the touch area it finds by name; its score panel with its rows.
            Part<CameraControlGui>(managers[5], "cameraControlGui", c =>
            {
                At(c.gameObject, "CameraGaugeTouchArea").AddComponent<tk2dButton>();
                ((Component)Get(c, "scrollMeter")).gameObject.AddComponent<BoxCollider>();
            });
            Part<UserScore>(managers[5], "useScore", c =>
            {
                Set(c, "singleModeDataSet", Row(typeof(UserScore.SingleModeDataSet), c.gameObject, "single"));
                foreach (var n in new[] { "multiModeDataSet", "tournamentModeDataSet", "tournamentCTTHModeDataSet", "matchPlayModeDataSet" })
                {
                    var rows = Array.CreateInstance(c.GetType().GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).FieldType.GetElementType(), 3);
                    for (int i = 0; i < rows.Length; i++) rows.SetValue(Row(rows.GetType().GetElementType(), c.gameObject, n + i), i);
                    Set(c, n, rows);
                }
            });
            foreach (var m in managers) Fill(m);
            Set(Get(Get(managers[5], "putterGridManager"), "grainArrow"), "texture", new Texture2D(1, 1));
            At(((Component)Get(managers[5], "clubSelect")).gameObject, "ClubSprite").AddComponent<tk2dSprite>();
            ((Component)Get(managers[5], "clubSelect")).transform.SetParent(idle.transform, false);
            ((Component)Get(managers[5], "putterGridManager")).name = "PutterGridStuff";
            var cupDistance = UnityEngine.Object.FindObjectOfType<CupDistanceDisplay>();
            cupDistance.obj2d = new[] { Child(cupDistance.gameObject, "yards") };
            cupDistance.obj2d[0].AddComponent<UnityEngine.UI.Text>();
            // The meet gauge's layout (GUI units): the club icon runs from x -200 to 200 in a second, the bars' inner parts
            // reach out from the centre by their scale, the impact button lies right of them, an untouched swing is struck at x 180.
            LoadTable(gauge);
            foreach (var bar in new[] { "meetGauge_NiceShotBar", "meetGauge_PerfectShotBar" })
                for (int i = 0; i < 2; i++) ((GameObject)Get(gauge, bar)).transform.GetChild(i).GetComponent<BoxCollider>().center = new Vector3(i - 0.5f, 0, 0);
            var icon = (GameObject)Get(gauge, "clubIcon");
            icon.transform.position = new Vector3(-200, 0, 0);
            Set(icon.AddComponent<LerpAnimation>(), "targetPosition", new Vector3(200, 0, 0));
            ((Transform)Get(gauge, "clubIconForceShotPosition")).position = new Vector3(180, 0, 0);
            var impact = Engine.Prefab("impactButton");
            impact.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
            impact.transform.position = new Vector3(160, 0, 0);
            impact.AddComponent<AutoScaleSpriteXY>();
            impact.AddComponent<Button>();
            Set(gauge, "impactButtonPrefab", impact);
            var button = (GameObject)UnityEngine.Object.Instantiate(impact);
            button.transform.SetParent(gauge.transform, true);
            Set(gauge, "impactButton", button);
            foreach (var n in new[] { "clubIcon", "hitCursor", "hitEffect_ShockWave", "hitEffect_ClubLuminescence" }) ((GameObject)Get(gauge, n)).AddComponent<AutoScaleSpriteXY>();
            foreach (var n in new[] { "hitEffect_ShockWave", "hitEffect_ClubLuminescence" }) ((GameObject)Get(gauge, n)).AddComponent<tk2dSpriteAnimator>();
            ((Component)Get(spin, "spinGaugeAreaButton")).gameObject.AddComponent<tk2dSprite>();
            gui.m_TrainPutter.gameObject.SetActive(false);   // the trial ball's putting practice, opened by the item
            // The course manager, which hides the round's GUI and these parts (background art, monitor cameras, the
            // shot grid) on a hole shown as a preview behind the menu.
            foreach (var n in new[] { "BG", "MonitorCameraManager", "PutterIgaiGridStuff" }) new GameObject(n);
            var course = new GameObject("CourseManager").AddComponent<CourseManager>();
            Set(course, "yardTablePrefab", GolfHost.TablePrefab<YardTable>().gameObject);
            Set(course, "parTablePrefab", GolfHost.TablePrefab<ParTable>().gameObject);

            ItemWindows();
            var result = new GameObject("ResultGUIManager").AddComponent<ResultGUIManager>();
            Set(result, "stars", new GameObject[3]);
            foreach (var n in new[] { "resultWindow", "finalResultWindow" })
            {
                var window = MenuScene.Result(n);
                window.transform.SetParent(result.transform, false);
                Set(result, n, window);
            }
            Fill(result);
            var directions = new[] { "practiceResultDirection", "tournamentResultDirection", "carrierResultDirection" };
            var path = new GameObject("HoleIntroductionCameraBezierCurveTransforms").AddComponent<BezierCurveTransform>();
            Set(path, "duration", 1f);
            Child(path.gameObject, "p0").transform.position = new Vector3(0, 30, 340);
            Child(path.gameObject, "p1").transform.position = new Vector3(0, 10, -10);
            var intro = new GameObject("HoleIntroductionCamera");
            intro.AddComponent<Camera>();
            intro.AddComponent<HoleIntroductionCamera>();
            intro.SetActive(false);
            stage = Add<StageFlowBase>(new GameObject("StageFlow"));
            Set(stage, "ball_00", BallPrefab());
            var club = ClubPrefab();
            Set(stage, "club_boy", club);
            Set(stage, "club_girl", club);
            var boys = new GameObject[6]; var girls = new GameObject[6];
            for (int i = 0; i < 6; i++) { boys[i] = PlayerPrefab("player_boy"); girls[i] = PlayerPrefab("player_girl"); }
            Set(stage, "player_boys", boys);
            Set(stage, "player_girls", girls);
            foreach (var girl in girls) girl.GetComponent<Player>().Gender_ = Player.Gender.Girl;
            // The partners' name labels (holes with their replays): the canvas they go on and the label prefab.
            new GameObject("OpponentNameCanvas_OnBallScreenPosition");
            var label = Engine.Prefab("OpponentName");
            label.AddComponent<RectTransform>();
            label.AddComponent<UnityEngine.UI.Text>();
            label.AddComponent<CameraBillboard>();
            Set(stage, "opponentNameText_OnBallScreenPosition_Prefab", label);
            Set(stage, "holeIntroductionCamera", intro);
            foreach (var n in directions) Set(stage, n, Get(result, n));
            // The tutorial's manager points at the round's own GUI, which its steps move and press.
            Part<TutorialManager>(stage, "tutorialManager", null, "cameraGui", Get(managers[5], "cameraControlGui"), "shotAreaButton", gui.ShotArea,
                "itemWindow", UnityEngine.Object.FindObjectOfType<AddressItemWindow>(), "itemManager", UnityEngine.Object.FindObjectOfType<ItemWindow.Manager>(),
                "shotButton", Get(gui.ShotArea, "shotButton"), "impactButton", button.GetComponent<Button>(), "meetGauge", gauge,
                "clubIcon", icon, "guiCamera", guiCam.GetComponent<Camera>());
            Fill(stage);
            // Asleep until the round starts them: the start and result directions, the bird's-eye camera. The tutorial's
            // windows (its manager leaves the scene outside the tutorial).
            foreach (var n in new[] { "gameStartDirection", "tournamentGameStartDirection", "birdViewCamera" }.Concat(directions))
                ((Component)Get(stage, n)).gameObject.SetActive(false);
            var tutorial = Get(stage, "tutorialManager");
            foreach (var n in new[] { "typeA", "typeB", "typeC" }) Set(Get(tutorial, n), "type", Child(((Component)tutorial).gameObject, n));
        }
    }
}
