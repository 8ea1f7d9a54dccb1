// The host's part for the settings, migration, replay, help, tutorial and download tests: a device's data folder, the game
// started on it through GolfHost's Title scene, and small objects of the screens these tests use.
using System;
using System.Reflection;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class SettingsScene
{
    public static string NewDevice()
    {
        string dir = Path.Combine(Path.GetTempPath(), "golf-settings-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Starts (or restarts) the game on the device whose data is in folder and waits for the boot sync;
    // alsoBuild adds to what GolfHost builds for a scene.
    public static Game Boot(string folder, Action<string> alsoBuild = null)
    {
        GolfHost.NewWorld(folder);
        Action<string> host = Engine.SceneBuilder;
        if (alsoBuild != null) Engine.SceneBuilder = scene => { host(scene); alsoBuild(scene); };
        SceneManager.LoadScene("Title");
        Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Title" && !Singleton<NCMBEventManager>.Instance.IsSyncConnecting(), 600);
        return Singleton<Game>.Instance;
    }

    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return GolfHost.Blank(name, true, parent).AddComponent<T>();
    }

    // The help screen: its index with the sound icons, the controls and rules index screens (buttons' captions under
    // "sousa/flameN") and the page screens (page counter, layouts with image, title and explanation texts).
    public static helpScreen Help()
    {
        var go = new GameObject("Help");
        helpScreen help = go.AddComponent<helpScreen>();
        Transform t = go.transform;
        help.m_HelpObj = GolfHost.Blank("HelpObj", true, t);
        help.m_HelpScreen = GolfHost.Blank("HelpScreen", true, t);
        help.BGMIcon = Add<tk2dSprite>("bgm", t);
        help.SEIcon = Add<tk2dSprite>("se", t);
        help.EnglishBGMIcon = Add<tk2dSprite>("bgmEn", t);
        help.EnglishSEIcon = Add<tk2dSprite>("seEn", t);
        help.m_ControllerObj = Index(t, 7);
        help.m_RuleObj = Index(t, 9);
        help.m_ControllerScreen = GolfHost.Blank("ControllerScreen", false, t);
        help.m_RuleScreen = GolfHost.Blank("RuleScreen", false, t);
        help.m_ControllerDescriptionScreen = Pages(t, "Canvas_Sousa_00", 9, "Canvas_Sousa_01");
        help.m_RuleDescriptionScreen = Pages(t, "Canvas_Rule_00");
        help.m_ItemDescriptionScreen = Pages(t, "Canvas_Rule_00");
        return help;
    }

    static GameObject Index(Transform parent, int buttons)
    {
        GameObject index = GolfHost.Blank("Index", false, parent);
        Transform flames = GolfHost.Blank("sousa", true, index.transform).transform;
        for (int i = 0; i < buttons; i++) Add<Text>("button_sousa_" + i.ToString("00"), GolfHost.Blank("flame" + i, true, flames).transform);
        return index;
    }

    // A page screen whose first layout holds `slots` numbered explanation texts (0: one plain one), the others one.
    static GameObject Pages(Transform parent, string first, int slots = 0, string second = null)
    {
        GameObject screen = GolfHost.Blank("Pages", false, parent);
        Transform counter = GolfHost.Blank("PageCanvas", true, GolfHost.Blank("CurrentPageNumber", true, screen.transform).transform).transform;
        Add<Text>("MaxNum", counter).gameObject.AddComponent<UnityNumberCounter>();
        Add<Text>("Num", counter).gameObject.AddComponent<UnityNumberCounter>();
        foreach (string name in second == null ? new[] { first } : new[] { first, second })
        {
            Transform layout = GolfHost.Blank(name, false, screen.transform).transform;
            Add<tk2dSprite>("image", layout);
            Add<Text>("TextTitle", GolfHost.Blank("Title", true, layout).transform);
            Transform texts = GolfHost.Blank("Explanation", true, layout).transform;
            if (name != first || slots == 0) Add<Text>("TextExplanation", texts);
            else for (int i = 0; i < slots; i++) Add<Text>("TextExplanation_" + i.ToString("00"), texts);
        }
        return screen;
    }

    // A hole scene (HoleScene's) on its own data folder, whose stage's TutorialManager also gets its windows:
    // type A with its sub frames, type B with its fingers, type C; each with next and skip buttons, a text and a canvas.
    public static Game TutorialHole(out string device)
    {
        HoleScene.NewWorld();
        device = Application.persistentDataPath;
        Action<string> host = Engine.SceneBuilder;
        Engine.SceneBuilder = scene => { host(scene); if (scene.Contains("hole")) TutorialWindows(); };
        HoleScene.ModelParts();
        Game game = HoleScene.BuildGame();
        Singleton<TutorialDirectionManager>.Instance.nextButtonWaitTime = 1f;   // the windows' wait and bounce of the scene
        Singleton<TutorialDirectionManager>.Instance.nextButtonAnimationTime = 3f;
        return game;
    }

    static void TutorialWindows()
    {
        var tutorial = (TutorialManager)HoleScene.Get(UnityEngine.Object.FindObjectOfType<StageFlowBase>(), "tutorialManager");
        foreach (string name in new[] { "typeA", "typeB", "typeC" })
        {
            object type = HoleScene.Get(tutorial, name);
            Transform window = GolfHost.Blank(name, true, tutorial.transform).transform;
            GolfHost.Set(type, "type", window.gameObject);
            GolfHost.Set(type, "nextButton", Add<tk2dButton>("next", window));
            ((tk2dButton)HoleScene.Get(type, "nextButton")).gameObject.AddComponent<BoxCollider>();
            GolfHost.Set(type, "skipButton", Add<tk2dButton>("skip", window));
            GolfHost.Set(type, "descriptionText", Add<Text>("text", window).gameObject.AddComponent<AutoTextSetter>());
            GolfHost.Set(type, "canvas", Add<Canvas>("canvas", window).gameObject);
        }
        object typeA = HoleScene.Get(tutorial, "typeA");
        Type subType = typeA.GetType().GetField("sub").FieldType.GetElementType();
        Array subs = Array.CreateInstance(subType, 5);
        for (int i = 0; i < subs.Length; i++)
        {
            object sub = Activator.CreateInstance(subType);
            Transform frame = GolfHost.Blank("sub" + i, true, tutorial.transform).transform;
            Add<ScaleBouncingAnimation>("Frame", frame);
            Transform caption = Add<ScaleBouncingAnimation>("caption", frame).transform;
            GolfHost.Set(sub, "sub", frame.gameObject);
            GolfHost.Set(sub, "descriptionNameText", Add<Text>("text", caption).gameObject.AddComponent<AutoTextSetter>());
            subs.SetValue(sub, i);
        }
        GolfHost.Set(typeA, "sub", subs);
        var fingers = new GameObject[7];
        for (int i = 0; i < fingers.Length; i++) fingers[i] = Add<ScaleBouncingAnimation>("finger" + i, tutorial.transform).gameObject;
        GolfHost.Set(HoleScene.Get(tutorial, "typeB"), "finger", fingers);
    }

    // The asset-bundle download screen: load bar, tips image and its texts.
    public static DownloadGUI Download()
    {
        DownloadGUI screen = new GameObject("DownloadGUI").AddComponent<DownloadGUI>();
        Transform t = screen.transform;
        GolfHost.Set(screen, "loadBarObject", Add<tk2dSprite>("bar", t));
        GolfHost.Set(screen, "tipsObject", Add<tk2dSprite>("tips", t));
        foreach (string text in new[] { "percentNum", "subTitle", "message" }) GolfHost.Set(screen, text, Add<Text>(text, t));
        return screen;
    }
}
