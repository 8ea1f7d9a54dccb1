// The host's part for the menu screens (CharacterSelect, Customize, Profile): builds the objects those scenes hold,
// as Unity would load them from the scene file, with table values from assets/tables. Art is blank placeholders.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds menu-scene objects out of blank GameObjects and wires their serialized fields by name
/// through GolfHost's Set and Get. It then runs Serialized or AutoFill so that fields left unwired
/// load the way a scene file would leave them.
/// </summary>
public static class MenuScene
{
    // A fresh world: its own data folder and the Title scene's objects (Game with its tables and the lasting managers).
    public static Game NewWorld()
    {
        // Each call gets a folder name no earlier call used, since the GUID in "N" format is 32
        // hex digits. This keeps one world's data folder apart from another's.
        GolfHost.NewWorld(Path.Combine(Path.GetTempPath(), "golf-test-" + Guid.NewGuid().ToString("N")));
        GolfHost.BuildTitleScene();
        // One frame runs after the title scene's objects are built and before the Game singleton
        // is read back.
        Engine.Frame();
        return Singleton<Game>.Instance;
    }

    // ---- object helpers ----
    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        // GolfHost.Blank takes its arguments as name, active, parent, which is a different order
        // from this helper's.
        return GolfHost.Blank(name, active, parent);
    }

    // The child at path (made on the way where missing).
    public static GameObject Child(GameObject root, string path)
    {
        // The path is walked one '/'-separated segment at a time, starting at root. A segment that
        // Find does not turn up under the current transform is made there. For example, Child(w,
        // "Price/Coin") on an empty w makes Price under w, then Coin under Price. A second call
        // with the same path returns that same Coin.
        var t = root.transform;
        foreach (var part in path.Split('/'))
        {
            var c = t.Find(part);
            t = c != null ? c : Go(part, t).transform;
        }
        return t.gameObject;
    }

    public static T Add<T>(GameObject root, string path) where T : Component
    {
        var g = Child(root, path);
        // An existing component of type T on the child is returned instead of a new one. This lets
        // several calls share one object, such as a Text reached through a longer path.
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }

    public static GameObject[] Gos(GameObject parent, string name, int count)
    {
        var a = new GameObject[count];
        // Children are named name0 up to name(count-1), so Gos(root, "Plus", 4) gives Plus0 to
        // Plus3. A count of 0 gives an empty array.
        for (int i = 0; i < count; i++) a[i] = Go(name + i, parent.transform);
        return a;
    }

    // A 2D Toolkit button (with its sprite) that sends message to target when tapped.
    public static tk2dButton Button(GameObject parent, string name, GameObject target = null, string message = "")
    {
        // The sprite is set by the object's own name. The target and message default to no object
        // and an empty string; the screens below fill them in where a tap should reach their code.
        var g = Child(parent, name);
        g.AddComponent<tk2dSprite>().SetSprite(name);
        var b = g.AddComponent<tk2dButton>();
        b.targetObject = target;
        b.messageName = message;
        return b;
    }

    public static void Set(object o, string field, object value) { GolfHost.Set(o, field, value); }

    public static object Get(object o, string field) { return GolfHost.Get(o, field); }

    // Unity's serializer leaves no serialized array or string null: unset ones load empty.
    public static T Serialized<T>(T c) where T : Component
    {
        // The walk starts at the concrete type and climbs base types, stopping at MonoBehaviour.
        // DeclaredOnly makes each field seen once, at the type that declares it.
        for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // The && binds tighter than the ||. A field is skipped when it is private without
                // [SerializeField], or when it already holds a value. Only null arrays and strings
                // are changed; null fields of any other type stay null.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.GetValue(c) != null) continue;
                // The empty array has the field's element type, so a null tk2dButton[] becomes a
                // tk2dButton[0].
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType == typeof(string)) f.SetValue(c, "");
            }
        return c;
    }

    // ---- the player models ----
    static readonly string[] partNames = { "tops", "bottoms", "glove", "hat", "glasses", "hair", "skin" };

    // The dress-up mesh prefabs under Resources/Mesh: each an animated part with one skinned mesh per model number.
    static void DressUpPrefabs()
    {
        // The loops load 2 genders × 7 parts × 6 model numbers × 4 variants, which is 336 prefabs.
        // Gender 0 uses the "m_" prefix under Dress_up; gender 1 uses "g_" under Dress_up_girl.
        // For example, g=0, part "tops", m=2, s=1 loads "Mesh/Dress_up/m_tops_02_01".
        for (int g = 0; g < 2; g++)
            foreach (var part in partNames)
                for (int m = 0; m < 6; m++)
                    for (int s = 0; s < 4; s++)
                    {
                        string p = (g == 0 ? "m_" : "g_") + part + "_";
                        var prefab = (GameObject)Resources.Load("Mesh/" + (g == 0 ? "Dress_up/" : "Dress_up_girl/") + p + m.ToString("00") + "_" + s.ToString("00"), typeof(GameObject));
                        // A prefab that already has an Animator is left as it is. Golfer calls
                        // this on every golfer it builds, so this keeps the extra children from
                        // being added again.
                        if (prefab.GetComponent<Animator>() != null) continue;
                        prefab.AddComponent<Animator>();
                        // Each prefab gets children p+"00_00" up to p+"05_00", and also p+"00_01"
                        // up to p+"00_05". The second name is skipped at n = 0 because it would
                        // repeat p+"00_00". That makes 11 skinned-mesh children per prefab.
                        for (int n = 0; n < 6; n++)
                        {
                            Go(p + n.ToString("00") + "_00", prefab.transform).AddComponent<SkinnedMeshRenderer>();
                            if (n > 0) Go(p + "00_" + n.ToString("00"), prefab.transform).AddComponent<SkinnedMeshRenderer>();
                        }
                    }
    }

    // A golfer as the menu scenes hold it: Player with the "mancustom" dress-up model under it.
    public static Player Golfer(Player.Gender gender, Transform parent = null)
    {
        // The dress-up prefabs are made ready before the golfer, which sits under a root named
        // "Player" or "PlayerGirl" by gender.
        DressUpPrefabs();
        var root = Go(gender == Player.Gender.Man ? "Player" : "PlayerGirl", parent);
        root.AddComponent<Animator>();
        var player = root.AddComponent<Player>();
        player.Gender_ = gender;
        var pmc = Go("mancustom", root.transform).AddComponent<PlayerModelCustom>();
        // Two animator controller slots are made, both left null.
        pmc.animControllers = new RuntimeAnimatorController[2];
        // Player and PlayerModelCustom are linked both ways through their private fields.
        Set(pmc, "player", player);
        Set(player, "playerModelCustom", pmc);
        Go("CharacterShadow", root.transform);
        // Only the Player's own null arrays and strings are filled here; the PlayerModelCustom is
        // left as wired.
        return Serialized(player);
    }

    // ---- screens ----

    // An item row window of the customize screen (thumbnail, name, price and its buttons).
    static GameObject ItemWindow(GameObject parent, string name)
    {
        // The child paths repeat those of a customize row. Its buttons are made with no target or
        // message; Customize sets these for the rows it rewires.
        var w = Go(name, parent.transform);
        Add<tk2dSprite>(w, "Thumnail");
        Add<tk2dSprite>(w, "Name");
        Add<MeshRenderer>(w, "Name_color").gameObject.AddComponent<tk2dSprite>();
        Child(w, "Price/Coin");
        Add<Text>(w, "Price/PriceNumber/Canvas/Kurai1/TextKurai");
        foreach (var b in new[] { "BuyButton", "TryButton", "TakeoffButton", "WearButton" }) Button(w, b);
        Child(w, "Wearing");
        return w;
    }

    // The customize screen with its two golfers, item type tabs, row windows and dialogs. Rows' buy/wear/take-off
    // buttons send OnItemPurchaseButtonPressedN / OnItemWearButtonPressedN / OnItemTakeoffButtonPressedN; the dialog's
    // yes button sends OnConfirmationDialogYesButtonPressed.
    public static CustomizeScreen Customize(Transform parent = null)
    {
        var root = Go("CustomizeScreen", parent);
        var cs = root.AddComponent<CustomizeScreen>();
        // The club set table is filled from the table values before the screen is given its
        // GameObject.
        var hosei = Go("ClubSetHoseiTable", root.transform).AddComponent<ClubSetHoseiTable>();
        GolfHost.Fill(hosei);
        Set(cs, "m_ClubHoseiTable", hosei.gameObject);
        Set(cs, "player", Golfer(Player.Gender.Man, root.transform));
        Set(cs, "playerGirl", Golfer(Player.Gender.Girl, root.transform));
        foreach (var f in new[] { "equipmentDisplay", "charaDisplay", "firstDisplay", "EquipmentClub", "EquipmentItem", "selectedHairColorBackground" })
            Set(cs, f, Go(f, root.transform));
        Set(cs, "Coin", Gos(root, "Coin", 1));
        foreach (var f in new[] { "maxPageNumberDisplay", "currentPageNumberDisplay", "charaMaxPageNumberDisplay", "charaCurrentPageNumberDisplay" })
            Set(cs, f, Add<Text>(root, f));
        var tabs = Go("Tabs", root.transform);
        // There is one tab button per item type, for each of the two genders. The count follows
        // NUM_ITEM_TYPES.
        var manTabs = new tk2dButton[(int)CustomizeScreen.ItemDisplayTypes.NUM_ITEM_TYPES];
        var girlTabs = new tk2dButton[manTabs.Length];
        for (int i = 0; i < manTabs.Length; i++)
        {
            manTabs[i] = Button(tabs, "tab" + i);
            girlTabs[i] = Button(tabs, "girl_tab" + i);
        }
        Set(cs, "itemTypeButtons", manTabs);
        Set(cs, "girlItemTypeButtons", girlTabs);
        foreach (var f in new[] { "changeButton", "maleButton", "FemaleButton" }) Set(cs, f, Add<tk2dSprite>(root, f));

        var rows = Go("Rows", root.transform);
        // The same three-row array is stored in both itemWindows and majorityItemWindows, so the
        // two fields hold one array instance.
        var majority = new GameObject[3];
        var chara = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            majority[i] = ItemWindow(rows, "Window" + i);
            chara[i] = ItemWindow(rows, "CharaWindow" + i);
        }
        Set(cs, "itemWindows", majority);
        Set(cs, "majorityItemWindows", majority);
        Set(cs, "charaWindows", chara);
        var hair = new[] { ItemWindow(rows, "HairWindow0"), ItemWindow(rows, "HairWindow1") };
        Set(cs, "hairWindows", hair);
        var colors = Gos(root, "HairColor", 4);
        Set(cs, "hairColorButtons", colors);
        Set(cs, "hairColorWindow", Go("HairColorWindow", root.transform));
        // For row i, the buy, wear and take-off buttons get messages ending in i. Row 1's buy
        // button, for example, sends OnItemPurchaseButtonPressed1. Every button in the row, the
        // try button included, targets root, which carries CustomizeScreen. The true argument also
        // reaches buttons on inactive objects.
        for (int i = 0; i < 3; i++)
        {
            foreach (var w in new[] { majority[i], chara[i] })
            {
                Set(w.transform.Find("BuyButton").GetComponent<tk2dButton>(), "messageName", "OnItemPurchaseButtonPressed" + i);
                Set(w.transform.Find("WearButton").GetComponent<tk2dButton>(), "messageName", "OnItemWearButtonPressed" + i);
                Set(w.transform.Find("TakeoffButton").GetComponent<tk2dButton>(), "messageName", "OnItemTakeoffButtonPressed" + i);
                foreach (var b in w.GetComponentsInChildren<tk2dButton>(true)) b.targetObject = root;
            }
        }

        // Two dialog sets are built: "" for item windows and "_Chara" for chara windows. Each
        // field name takes the suffix, for example confirmationDialog_Chara and dialog0_Chara.
        // Each dialog starts hidden, with dialog0 shown inside it and dialog1 and
        // MoneyIsInsufficient hidden.
        foreach (var suffix in new[] { "", "_Chara" })
        {
            var dialog = Go("confirmationDialog" + suffix, root.transform, false);
            Add<tk2dSprite>(dialog, "ItemThumnail");
            Add<tk2dSprite>(dialog, "ItemName");
            Set(cs, "confirmationDialog" + suffix, dialog);
            var d0 = Go("dialog0", dialog.transform);
            Button(d0, "YesButton", root, "OnConfirmationDialogYesButtonPressed");
            Set(cs, "dialog0" + suffix, d0);
            Set(cs, "dialog1" + suffix, Go("dialog1", dialog.transform, false));
            Set(cs, "dialogMoneyIsInsufficient" + suffix, Go("MoneyIsInsufficient", dialog.transform, false));
            Set(cs, "m_GUIPurchaseDialogPriceText" + suffix, Add<Text>(dialog, "Price"));
        }
        Set(cs, "m_GUIItemDialog", Gos(root, "ItemDialog", 2));
        var enough = Go("ItemEnoughDialog", root.transform, false);
        Add<Text>(enough, "Frame/ItemWindowCanvas/Message");
        Set(cs, "m_GUIItemEnoughDialodg", enough);
        var others = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Other-item row i sends the same OnItemPurchaseButtonPressed+i message as item row i.
            var w = others[i] = Go("OtherItemWindow" + i, root.transform);
            Add<tk2dSprite>(w, "Thumnail");
            Add<tk2dSprite>(w, "Name");
            Add<Text>(w, "OwnNum/Canvas/Kurai1/TextKurai");
            Add<Text>(w, "Price/PriceNumber/Canvas/Kurai1/TextKurai");
            Add<Text>(w, "Price/PriceNumber/Canvas/Kurai1/TextKakeru");
            Button(w, "BuyButton", root, "OnItemPurchaseButtonPressed" + i);
        }
        Set(cs, "m_GUIOtherItemWindow", others);
        // The buy and bought dialogs start hidden. Their labels sit together under
        // Frame/ItemWindowCanvas.
        var buy = Window(root, "ItemBuyDialog", "PriceNumber", "ItemExplanationText", "ItemCountText");
        Add<tk2dSprite>(buy, "Frame/ItemIcon");
        Add<tk2dSprite>(buy, "Frame/ItemName");
        Button(buy, "YesButton", root, "OnItemDialogYesButtonPressed");
        Set(cs, "m_GUIItemBuyDialog", buy);
        var bought = Window(root, "ItemBoughtDialog", "ItemCountText");
        Add<tk2dSprite>(bought, "Frame/ItemIcon");
        Add<tk2dSprite>(bought, "ItemName");
        Set(cs, "m_GUIItemBoughtDialog", bought);
        Set(cs, "m_GUIItemCoinNotDialog", Go("ItemCoinNotDialog", root.transform, false));
        foreach (var f in new[] { "m_RewardMoveButton", "m_GUIEquipmentClub", "m_GUIEquipmentBall" })
            Set(cs, f, Add<tk2dSprite>(root, f).gameObject);
        Set(cs, "m_GUIPlayerMoneyText", Add<Text>(root, "PlayerMoney"));
        var club = Go("ClubWindow", root.transform);
        Add<tk2dSprite>(club, "Thumnail");
        Add<tk2dSprite>(club, "Name");
        Child(club, "Price/Coin");
        Add<Text>(club, "Price/PriceNumber/Canvas/Kurai1/TextKurai");
        Add<Text>(club, "ClubInfo/Info/Canvas/Info_jp");
        Set(cs, "m_GUIClubWindow", club);
        Set(cs, "m_GUIClubBuyButton", Button(club, "BuyButton", root, "OnClubPurchaseButtonPressed").gameObject);
        Set(cs, "m_GUIClubEquipButton", Button(club, "EquipButton", root, "OnClubEquipButtonPressed").gameObject);
        Set(cs, "m_GUIClueEquipSprite", Child(club, "Equipped"));
        Button(root, "NextPage", root, "OnPageChangeNextButtonPressed");
        // Each bar is a tk2dUIProgressBar placed on an object that already carries a MeshRenderer.
        foreach (var f in new[] { "powerBar", "impactBar", "controlBar" })
            Set(cs, f, Add<MeshRenderer>(root, f).gameObject.AddComponent<tk2dUIProgressBar>());
        // Any serialized array or string still null after the wiring above is set to empty.
        return Serialized(cs);
    }

    // The first start-up screen of the "CharacterSelect" scene: FirstStartUpChara over the customize screen, and the
    // name screen (FastStartUpName, hidden until the comment's next button is tapped; its OK button sends CloseFastUp).
    public static FirstStartUpChara CharacterSelect()
    {
        // The customize screen is built unparented, apart from the FirstStartUpChara root.
        var cs = Customize();
        var root = Go("FirstStartUpChara");
        var first = root.AddComponent<FirstStartUpChara>();
        Set(first, "customScreen", cs);
        foreach (var row in new[] { "MF", "hairType", "hairColor", "tops" })
        {
            // The MF row's field is "MFButton"; the other rows use row + "Button", for example
            // "hairTypeButton". Each holds the sprites of its Prev and Next buttons, in that
            // order.
            Set(first, row == "MF" ? "MFButton" : row + "Button", new[] { Button(root, row + "Prev").GetComponent<tk2dSprite>(), Button(root, row + "Next").GetComponent<tk2dSprite>() });
            Set(first, row + "Text", Add<AutoTextSetter>(root, row + "Text"));
        }
        Set(first, "charaWindow", new[] { Button(root, "charaPrev").gameObject, Button(root, "charaNext").gameObject });
        Set(first, "charaText", Add<AutoTextSetter>(root, "charaText"));
        Set(first, "parameterNum", 5);
        var comment = Go("CommentUI", root.transform);
        Set(first, "commentUI", comment);
        Set(first, "commentUIText", Add<AutoTextSetter>(comment, "Text"));
        // The comment's next button sends NextChange to root, where FirstStartUpChara sits.
        Set(first, "nextButton", Button(comment, "NextButton", root, "NextChange"));
        Set(first, "nextFilterButton", Button(root, "NextFilter"));
        Set(first, "characterCreat", Go("CharacterCreate", root.transform, false));
        Set(first, "Camera", Go("Camera", root.transform).AddComponent<Camera>());

        // The name screen starts hidden under the chara root.
        var nameRoot = Go("NameScreen", root.transform, false);
        var name = nameRoot.AddComponent<FastStartUpName>();
        Set(name, "inputName", Add<InputField>(nameRoot, "InputName"));
        Set(name, "defaultUserName", Add<Text>(nameRoot, "DefaultName"));
        Set(name, "charaScreen", first);
        Set(name, "nameScreen", Child(nameRoot, "Panel"));
        var error = Go("ErrorPopUp", root.transform, false);
        Set(name, "errorScreen", error.AddComponent<PopUp>());
        Set(name, "errorText", Add<AutoTextSetter>(error, "Text"));
        // OK sends CloseFastUp to nameRoot, the object holding FastStartUpName.
        Button(nameRoot, "OkButton", nameRoot, "CloseFastUp");
        // The name screen's fields are completed before it is stored in FirstStartUpChara, and
        // FirstStartUpChara's own fields after that.
        Serialized(name);
        Set(first, "nameScreen", name);
        return Serialized(first);
    }

    static UnityNumberCounter Counter(GameObject parent, string name)
    {
        // The Text is put on the object before the UnityNumberCounter.
        var c = Add<Text>(parent, name).gameObject.AddComponent<UnityNumberCounter>();
        return Serialized(c);
    }

    // A window of ItemWindow with the Frame/ItemWindowCanvas labels its code looks up.
    static GameObject Window(GameObject parent, string name, params string[] labels)
    {
        // The window starts hidden. Each label becomes a Text under the shared
        // Frame/ItemWindowCanvas path, so labels of one window are siblings.
        var w = Go(name, parent.transform, false);
        foreach (var l in labels) Add<Text>(w, "Frame/ItemWindowCanvas/" + l);
        return w;
    }

    // The ability point popup (StatusEditGui with PopUpDual) and its purchase screen: StatusPts_PurchaseScreen with the
    // BuyWindow in skill-point mode (yes sends OnYesButtonPressed_Skill), CoinNotEnoughWindow and Item_EnoughWindow.
    // skillPrice is the price its prefab's label shows.
    public static StatusEditGui StatusEdit(int skillPrice, Transform parent = null)
    {
        var root = Go("StatusEdit", parent);
        var gui = root.AddComponent<StatusEditGui>();
        root.AddComponent<PopUpDual>();
        // There are four plus and four minus buttons, matching the four abilities counted below:
        // power, impact, spin and stamina.
        Set(gui, "plusButton", Gos(root, "Plus", 4));
        Set(gui, "minusButton", Gos(root, "Minus", 4));
        Set(gui, "confirmButton", Go("Confirm", root.transform));
        foreach (var f in new[] { "numberPower", "numberImpact", "numberSpin", "numberStamina", "numberStackAbilityPoint",
                                  "numberPowerPoint", "numberImpactPoint", "numberSpinPoint", "numberStaminaPoint" })
            Set(gui, f, Counter(root, f));

        // The purchase screen is made hidden under parent, not under the popup's root, so hiding
        // the popup leaves it in place.
        var shop = Go("StatusPts_PurchaseScreen", parent, false);
        var screen = shop.AddComponent<StatusPts_PurchaseScreen>();
        screen.originScreen_Se = gui;
        Set(gui, "m_StatusPts_PurchaseScreen", screen);
        var buy = Window(shop, "BuyWindow", "CoinAddText", "CoinExplanationText", "PriceString", "Message");
        var bw = buy.AddComponent<ItemWindow.BuyWindow>();
        screen.m_BuyWindow = bw;
        foreach (var f in new[] { "itemNameText", "itemExplanationText", "itemPriceText", "productSetCountText", "ownedCoinsText" })
            Set(bw, f, Add<Text>(buy, f));
        ((Text)Get(bw, "itemPriceText")).text = skillPrice.ToString();
        // The yes button targets the buy window itself, not the purchase screen.
        Button(buy, "YesButton", buy, "OnYesButtonPressed_Skill");
        Set(bw, "manager_Point", screen);
        var notEnough = Window(shop, "CoinNotEnoughWindow", "Message");
        var ne = notEnough.AddComponent<ItemWindow.CoinNotEnoughWindow>();
        Set(ne, "ownedCoinsText", Add<Text>(notEnough, "OwnedCoins"));
        Set(ne, "manager_Point", screen);
        // The buy window is chained to the not-enough window and to the stack-full window. The
        // full window's limit is taken from SaveData.PlayerData.MaxStackAbility.
        Set(bw, "nextWindow_CoinNotEnough", ne);
        var full = Window(shop, "Item_EnoughWindow", "Message", "OnwedCoinNumber");
        var fe = full.AddComponent<Item_EnoughWindow>();
        fe.manager_Point = screen;
        fe.MaxSize = SaveData.PlayerData.MaxStackAbility;
        Set(bw, "Item_Enough", fe);
        Serialized(bw);
        return Serialized(gui);
    }

    // Fills each unset serialized field of c whose type is a plain UI part (GameObject, Text, a 2D Toolkit part,
    // UnityNumberCounter, AutoTextSetter) with a blank child named after the field; arrays (empty or all null) get
    // count entries.
    public static T AutoFill<T>(T c, int count) where T : Component
    {
        // The fields are walked the same way as in Serialized, skipping private fields without
        // [SerializeField].
        for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                var v = f.GetValue(c);
                var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                // A field qualifies only if its element type is GameObject, Text, a type whose
                // name starts with "tk2d", UnityNumberCounter or AutoTextSetter. It is then left
                // alone only if it already holds a value. An array whose entries are all null
                // counts as unset and is replaced. For example, a tk2dButton[3] of nulls becomes
                // count new buttons, not three.
                if (!(type == typeof(GameObject) || type == typeof(Text) || type.Name.StartsWith("tk2d") || type == typeof(UnityNumberCounter) || type == typeof(AutoTextSetter))
                    || (v != null && !(v is Array && Array.TrueForAll((object[])v, e => e == null)))) continue;
                Func<string, object> make = n =>
                {
                    // The child is named after the field, so an existing child of that name is
                    // reused and gets the component added to it.
                    var g = Child(c.gameObject, n);
                    if (type == typeof(UnityNumberCounter)) g.AddComponent<Text>();
                    // A GameObject field receives the child itself; any other field receives a new
                    // component of the element type.
                    return type == typeof(GameObject) ? (object)g : g.AddComponent(type);
                };
                if (!f.FieldType.IsArray) { f.SetValue(c, make(f.Name)); continue; }
                // Array entries are named field plus index. For example, arrowObject with count 21
                // gives arrowObject0 to arrowObject20. With count 0 the array stays empty.
                var a = Array.CreateInstance(type, count);
                for (int i = 0; i < count; i++) a.SetValue(make(f.Name + i), i);
                f.SetValue(c, a);
            }
        return Serialized(c);
    }

    // The profile screen (status, profile and trophy tabs) with the golfers it shows.
    public static ProfileScreen Profile(Transform parent = null)
    {
        // The screen starts hidden, while the model holder goes under parent beside it, not under
        // the screen.
        var root = Go("ProfileScreen", parent, false);
        var ps = root.AddComponent<ProfileScreen>();
        var model = Go("Model", parent);
        Set(ps, "modelObj", model);
        Set(ps, "modelMan", Golfer(Player.Gender.Man, model.transform));
        Set(ps, "modelGirl", Golfer(Player.Gender.Girl, model.transform));
        Set(ps, "m_ClubHoseiTable", ClubHoseiTable(root.transform));
        // The plus and minus arrays are set before AutoFill, so AutoFill leaves these four-entry
        // arrays as they are.
        Set(ps, "plusButton", Gos(root, "Plus", 4));
        Set(ps, "minusButton", Gos(root, "Minus", 4));
        AutoFill(ps, 6);
        // This has to come after AutoFill, which makes the winRateName and holeRateName objects
        // that RateNames reads.
        RateNames(ps);
        return ps;
    }

    // The club set table a profile screen reads, filled from its table values.
    static GameObject ClubHoseiTable(Transform parent)
    {
        var hosei = Go("ClubSetHoseiTable", parent).AddComponent<ClubSetHoseiTable>();
        GolfHost.Fill(hosei);
        return hosei.gameObject;
    }

    // The win-rate and hole-rate captions' language variants (children "<name>_jp" and "<name>_en").
    static void RateNames(object screen)
    {
        // The children are named after the object's own name. When AutoFill made the object, that
        // is the field name, giving winRateName_jp and winRateName_en.
        foreach (var f in new[] { "winRateName", "holeRateName" })
        {
            var g = (GameObject)Get(screen, f);
            Child(g, g.name + "_jp");
            Child(g, g.name + "_en");
        }
    }

    // A ranking list of the leaderboard (BestScoreRankingGui or TournamentRankingGUI): twenty rows, the player's own
    // face after them, and each row's arrow a button.
    static T RankingList<T>(GameObject parent, string name, LeaderboardScreen screen) where T : Component
    {
        var gui = Go(name, parent.transform, false).AddComponent<T>();
        // AutoFill gives each array field 21 entries, which RankingList's own summary reads as
        // twenty rows plus the player's own.
        AutoFill(gui, 21);
        Set(gui, "m_parentObject", screen);
        Set(gui, "m_scrollRect", Add<ScrollRect>(gui.gameObject, "Scroll"));
        // The arrows get their buttons after AutoFill, since only then does arrowObject hold
        // GameObjects.
        foreach (var arrow in (GameObject[])Get(gui, "arrowObject")) arrow.AddComponent<tk2dButton>();
        return gui;
    }

    // The leaderboard screen: a ranking list per tab (SCREEN order; the tournament tab's six trophies, each a button,
    // open the tournament ranking), the tab and best-score course buttons, the weekly switch, its back button to the
    // menu, and the user info screen a row opens, with its back button.
    public static LeaderboardScreen Leaderboard(Transform parent)
    {
        var root = Go("LeaderboardScreen", parent, false);
        var ls = root.AddComponent<LeaderboardScreen>();
        var lists = new GameObject[7];
        // The list array is indexed by SCREEN value. The TOURNAMENT_SCORE_RANK slot holds the
        // trophy GUI; every other slot holds a BestScoreRankingGui named after its enum value,
        // with rankingState set to that value.
        for (int i = 0; i < lists.Length; i++)
        {
            if (i == (int)LeaderboardScreen.SCREEN.TOURNAMENT_SCORE_RANK)
            {
                var trophies = AutoFill(Go("Trophies", root.transform, false).AddComponent<LeaderboardTrophyGUI>(), 6);
                // Each of the six trophy thumbnails AutoFill made gets a button.
                foreach (var t in trophies.m_TournamentThumbnail) t.gameObject.AddComponent<tk2dButton>();
                lists[i] = trophies.gameObject;
                continue;
            }
            var list = RankingList<BestScoreRankingGui>(root, ((LeaderboardScreen.SCREEN)i).ToString(), ls);
            list.rankingState = (LeaderboardScreen.SCREEN)i;
            lists[i] = list.gameObject;
        }
        Set(ls, "screenObjects", lists);
        Set(ls, "tournamentRanking", RankingList<TournamentRankingGUI>(root, "TournamentRanking", ls));
        // ConvertAll keeps the GameObjects, each now carrying a tk2dButton.
        Set(ls, "tabButtons", Array.ConvertAll(Gos(root, "Tab", 7), g => g.AddComponent<tk2dButton>().gameObject));
        Set(ls, "courseButtons", Array.ConvertAll(Gos(root, "Course", 4), g => g.AddComponent<tk2dButton>().gameObject));
        Button(root, "WeeklyButton", root, "OnWeeklyButtonPressed");
        Button(root, "BackButton", root, "OnBackButtonPressed");
        // GetComponent returns null when parent holds no MainMenuManager, and the screen is then
        // left without one.
        Set(ls, "mainMenuManager", parent.GetComponent<MainMenuManager>());
        ls.noTouchFilter = Go("NoTouchFilter", root.transform, false);
        // The user info screen is built unparented. Its back button targets the leaderboard root
        // with OnProfileBackButtonPressed.
        var info = UserInfo();
        Button(info.gameObject, "BackButton", root, "OnProfileBackButtonPressed");
        Set(ls, "userInfoScreen", info);
        return ls;
    }

    // The MainMenu scene as GolfHost builds it, loaded by the game once the title has settled, with the real main menu screen (its golfers and
    // name, level, coin, rank and medal labels) and leaderboard in place of GolfHost's blank ones.
    public static MainMenuScreen LoadMainMenu()
    {
        MainMenuScreen screen = null;
        // The replacement builder still runs GolfHost.BuildScene for every scene and adds the real
        // screen only for MainMenu. It is not reset afterwards, so later scene loads in this world
        // also pass through it.
        Engine.SceneBuilder = scene =>
        {
            GolfHost.BuildScene(scene);
            if (scene != "MainMenu") return;
            var menu = UnityEngine.Object.FindObjectOfType<MainMenuManager>();
            screen = Go("MainMenuScreen", menu.transform, false).AddComponent<MainMenuScreen>();
            // The golfers are built unparented; only their PlayerModelCustom components are
            // stored.
            Set(screen, "playerMan", Golfer(Player.Gender.Man).GetComponentInChildren<PlayerModelCustom>());
            Set(screen, "playerGirl", Golfer(Player.Gender.Girl).GetComponentInChildren<PlayerModelCustom>());
            // A count of 0 gives every unset qualifying array field an empty array.
            AutoFill(screen, 0);
            Set(menu, "mainMenuScreen", screen.gameObject);
            Set(menu, "leaderboardScreen", Leaderboard(menu.transform).gameObject);
        };
        // The wait until the title takes taps comes before the game is asked to load MainMenu.
        Engine.RunUntil(GolfHost.TitleTakesTaps, 600);
        Singleton<Game>.Instance.LoadNextScene("MainMenu");
        // The wait ends once the builder has stored the screen and the screen is active. One more
        // frame then runs before the screen is returned.
        Engine.RunUntil(() => screen != null && screen.gameObject.activeSelf, 600);
        Engine.Frame();
        return screen;
    }

    // The user info screen (profile, status and trophy tabs) with the golfers it dresses and its twelve trophies.
    public static UserInfoScreen UserInfo()
    {
        // The root starts hidden and has no parent.
        var root = Go("UserInfoScreen", null, false);
        var ui = root.AddComponent<UserInfoScreen>();
        Set(ui, "m_ClubHoseiTable", ClubHoseiTable(root.transform));
        Set(ui, "m_ManDisplayCharacter", Golfer(Player.Gender.Man, root.transform));
        Set(ui, "m_GirlDisplayCharacter", Golfer(Player.Gender.Girl, root.transform));
        var trophies = Go("TrophyTab", root.transform).AddComponent<UserInfoTrophyTab>();
        // All twelve trophies are set before AutoFill so that it leaves them. Each count Text sits
        // at Trophy i/Num under its trophy's sprite.
        trophies.m_Trophy = new tk2dSprite[12];
        trophies.m_TrophyNum = new Text[12];
        for (int i = 0; i < 12; i++)
        {
            trophies.m_Trophy[i] = Add<tk2dSprite>(trophies.gameObject, "Trophy" + i);
            trophies.m_TrophyNum[i] = Add<Text>(trophies.gameObject, "Trophy" + i + "/Num");
        }
        Set(ui, "m_UserTrophyTab", trophies);
        AutoFill(ui, 6);
        RateNames(ui);
        return ui;
    }

    // A result window (closed) with its level-up popup chained to the ability point popup, and its experience gauge
    // reading the shown experience.
    public static ResultWindow Result(string name)
    {
        var root = Go(name, null, false);
        var rw = root.AddComponent<ResultWindow>();
        // The ability point popup is built under the result window, with 0 as its preset price,
        // and starts hidden.
        var status = StatusEdit(0, root.transform);
        status.gameObject.SetActive(false);
        Set(rw, "statusDialog", status.gameObject);
        // With a count of 1, every unset qualifying array, nowExpNum included, gets one entry.
        AutoFill(rw, 1);
        ((GameObject)Get(rw, "lvUpDialog")).AddComponent<PopUpDual>().gameObject.SetActive(false);
        // The gauge reads nowExpNum's single counter. This lookup depends on AutoFill having run
        // first.
        var gauge = ((GameObject)Get(rw, "ExpGauge")).AddComponent<ExpGauge>();
        Set(gauge, "exp", ((UnityNumberCounter[])Get(rw, "nowExpNum"))[0]);
        return rw;
    }
}
