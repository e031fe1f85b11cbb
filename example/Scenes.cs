// The host's part of the three scenes: each builder makes the objects, tags, components and
// serialized field values that the scene file would hold, with blank named placeholders for
// sprites and clips.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // Layers 8 and 9 are named before any scene is built because LayerMask.NameToLayer is an
        // index lookup into Runtime.Layers; the three scene names here are the ones
        // SceneManager.LoadScene must be given.
        Runtime.Layers[8] = "Icon";
        Runtime.Layers[9] = "Fillter";
        Runtime.RegisterScene("Title", BuildTitle);
        Runtime.RegisterScene("MainGameScene", BuildMain);
        Runtime.RegisterScene("EndScene", BuildEnd);
    }

    static void BuildTitle()
    {
        Common();
        // Title texts start out hidden from the report: StartText is empty and both fade texts
        // have alpha 0, so they show only once a script fills or fades them in.
        Text startText = Label("StartText", "");
        Text resetText = Label("ResetText", "Lキー長押し：キロクを消す");
        Label("FadeText", "この物語に、正しい応えはありません。").color = new Color(1, 1, 1, 0);
        Label("FadeText_Sub", "").color = new Color(0, 0, 0, 0);
        Make("PointLight").AddComponent<Animator>();
        GameObject image = Make("TitleImage");
        image.AddComponent<SpriteRenderer>().sprite = Sprite("title");
        image.AddComponent<TitleImageScript>();
        GameObject manager = Make("TitleManager");
        // Add writes these references into the fields by name, so the manager works on the very
        // Text objects placed in this scene.
        Add<TitleInputManager>(manager, ("startText", startText), ("resetText", resetText));
        Add<FadeFilter>(manager, ("interval", 0.5f), ("interval_Text", 1f), ("displayTime", 3f),
            ("gameStartTexts", new[] { "スペースキーで『次元』を切り替えられます。", "光る場所でキロクができます。", "Xキーでメニューを開けます。" }));
    }

    static void BuildMain()
    {
        Common();
        GameObject player = Make("Player", new Vector3(0, 0), tag: "Player");
        Add<PlayerMoveScript>(player, ("directionSprites", Sprites("player_front", "player_side", "player_back")));
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>().sprite = Sprite("player_front");
        player.AddComponent<Collider2D>();
        player.AddComponent<MoveAnimManagement>();
        Balloon(player.transform);

        Npc("Brei", new Vector3(0, 2));
        Npc("Girl", new Vector3(6, 0));
        Npc("Noon", new Vector3(-6, 0));
        Balloon(Make("Save1", new Vector3(0, -4), tag: "Save", sprite: "save_light").transform);
        Make("Bench", new Vector3(5, -4), tag: "appear", sprite: "bench");
        Make("Well", new Vector3(-5, -4), tag: "secret", sprite: "well");
        Make("Lamp", new Vector3(3, 3), tag: "Daytime", sprite: "lamp_light");
        foreach ((string name, float x) in new[] { ("Hint1", -3f), ("Hint2", 3f) })
        {
            GameObject marker = Make(name, new Vector3(x, -2), tag: "descript", sprite: "hint_marker");
            marker.AddComponent<DescriptionManagement>();
            marker.AddComponent<Collider2D>().isTrigger = true;
        }

        // Two ColorCorrectionCurves share one object, and GetComponent would only ever return the
        // first, so both are handed to CameraTexture directly: the first as color_Dream, the
        // second as color_Digital.
        GameObject camera = Make("Camera");
        var dream = camera.AddComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>();
        var digital = camera.AddComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>();
        var grain = camera.AddComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>();
        Add<CameraTexture>(camera, ("color_Dream", dream), ("color_Digital", digital), ("noiseAndGrain", grain));
        camera.AddComponent<Cinemachine.CinemachineBrain>();
        GameObject cinemaCamera = Make("CinemaCamera");
        Add<CameraMoveScript>(cinemaCamera, ("zoomValueData", 3f), ("interval", 0.5f));
        cinemaCamera.AddComponent<Cinemachine.CinemachineVirtualCamera>().AddCinemachineComponent<Cinemachine.CinemachineFramingTransposer>();
        Make("ShakeCamera").AddComponent<Cinemachine.CinemachineVirtualCamera>().Priority = 9;
        Make("IconCamera").AddComponent<Camera>();
        Make("BloomCamera").AddComponent<Camera>();
        Make("CameraTarget");
        Make("NaviCursor", sprite: "navi_arrow");
        Make("MainLight").AddComponent<Light>();

        // Each label is created as its window's child, so deactivating the window also hides its
        // text from FindObjectsOfType and the report.
        Text talkText = Label("TalkText", "", Window("TextWindow").transform);
        Text itemText = Label("ItemText", "", Window("ItemTextWindow").transform);
        Label("SkipText", "Xキー：スキップ");
        GameObject descriptionWindow = Window("DescriptionWindow");
        GameObject historyDescriptionWindow = Window("HistoryDescriptionWindow");
        // The row counts follow the label lists (menu 5, items 5, actions 4, navigation 5, select
        // 2, history 5) and match cursorMoveRange below entry for entry, in menuWindows order.
        GameObject menu = Menu("MenuWindow", "???", "???", "???", "???", "次元を閉じる");
        GameObject items = Menu("ItemWindow", "", "", "", "", "");
        GameObject actions = Menu("ItemActionWindow", "使う", "???", "???", "関係");
        GameObject navigation = Menu("NavigationWindow", "", "", "", "", "");
        GameObject select = Menu("SelectCheckWindow", "", "");
        GameObject history = Menu("HistroryWindow", "", "", "", "", "");
        Image introduceImageWindow = Window("IntroduceImageWindow").GetComponent<Image>();
        // The window starts fully transparent, so the report skips it until its alpha is raised.
        introduceImageWindow.color = new Color(1, 1, 1, 0);

        GameObject system = Make("SystemManager");
        foreach (System.Type type in new[] { typeof(AroundNpcDetection), typeof(InputManager), typeof(FlgManagement), typeof(DimensionManagement) })
        {
            system.AddComponent(type);
        }
        Add<TextViewManagement>(system, ("uiText", talkText));
        system.AddComponent<NpcTalkScript>();
        system.AddComponent<NpcSummaryStates>();
        // Labels walks the hierarchy on every call, so repeated calls on one menu give back the
        // same Text objects; krackText is the action window's third row and breakText its second,
        // both "???", and historyCommandText is the main menu's third row.
        Add<MenuWindowManager>(system,
            ("cursorMoveRange", new[] { 5, 5, 4, 5, 2, 5 }),
            ("commandTexts", Labels(menu)),
            ("itemNameText", Labels(items)),
            ("historyNames", Labels(history)),
            ("npcNameText", Labels(navigation)),
            ("menuWindows", new[] { menu, items, actions, navigation, select, history }),
            ("itemText", itemText),
            ("itemPageWindow", Label("ItemPage", "", items.transform)),
            ("krackText", Labels(actions)[2]),
            ("breakText", Labels(actions)[1]),
            ("historyCommandText", Labels(menu)[2]),
            ("descriptionText", Label("DescriptionText", "", descriptionWindow.transform)),
            ("historyDescription", Label("HistoryDescription", "", historyDescriptionWindow.transform)),
            ("historyPageWindow", Label("HistoryPage", "", history.transform)),
            ("descriptionWindow", descriptionWindow),
            ("historyDesctriptionWindow", historyDescriptionWindow),
            ("uiTexture", Sprites("window_real", "window_dream", "window_digital")),
            ("trueSelectText", Labels(select)[0]),
            ("falseSelectText", Labels(select)[1]),
            ("introduceImageWindow", introduceImageWindow),
            ("introdceImages", Sprites("introduce_dimensions")));
        foreach (System.Type type in new[] { typeof(ItemStocker), typeof(ItemActionManager), typeof(ItemDateLoad), typeof(HistoryManagement),
            typeof(EventActions), typeof(EventSeparation), typeof(NaviAssistManagement), typeof(ColorManagement), typeof(TimeManagement) })
        {
            system.AddComponent(type);
        }
        Add<RealizeManagement>(system, ("checkDistance", 1.5f));
        // The main scene's FadeFilter gets only interval; its other serialized fields keep
        // whatever FadeFilter itself gives them, unlike the title's, which also gets
        // interval_Text, displayTime and gameStartTexts.
        Add<FadeFilter>(system, ("interval", 0.5f));
        foreach (System.Type type in new[] { typeof(DescriptSummary), typeof(PlayTimeManagement), typeof(MasterScene), typeof(SavingSystem) })
        {
            system.AddComponent(type);
        }
    }

    static void BuildEnd()
    {
        // The ending has the common objects, two empty answer texts for scripts to fill and a
        // hidden prompt to return to the title.
        Common();
        Label("AnswerNameText", "");
        Label("AnswerDiscriptionText", "");
        Label("FadeText", "Zキー：タイトルへ").color = new Color(1, 1, 1, 0);
        GameObject manager = Make("EndManager");
        manager.AddComponent<EndManager>();
        Add<FadeFilter>(manager, ("interval", 0.5f), ("interval_Text", 1f));
    }

    /// <summary>What every scene holds: the two speakers, the scene changer and the two fade images.</summary>
    static void Common()
    {
        GameObject se = Make("SoundEffectSpeaker");
        se.AddComponent<AudioSource>();
        // The clips form an array in this order, so each position names one sound: se_start is 0
        // and se_item is 12.
        Add<SoundEffectManagement>(se, ("soundEffects", Clips("se_start", "se_dimension", "se_menu_open", "se_close", "se_cursor", "se_decide",
            "se_buzzer", "se_balloon", "se_break", "se_krack", "se_saved", "se_exit", "se_item")));
        GameObject bgm = Make("BgmSpeaker");
        bgm.AddComponent<AudioSource>();
        Add<BgmManagement>(bgm, ("bgms", Clips("bgm_title", "bgm_real", "bgm_dream", "bgm_digital", "bgm_end")));
        // Every scene gets its own SceneManager object and the Fade1 and Fade2 Images, which the
        // report lists as fades once their fill and alpha are above zero.
        Make("SceneManager").AddComponent<SceneChangeManagement>();
        Make("Fade1").AddComponent<Image>();
        Make("Fade2").AddComponent<Image>();
    }

    static void Npc(string name, Vector3 position)
    {
        GameObject npc = Make(name, position, tag: "Npc");
        npc.AddComponent<SpriteRenderer>();
        npc.AddComponent<Collider2D>();
        npc.AddComponent<Animator>();
        // The NPC's name is the prefix of all its sprite names: "Brei" gives Brei_real, Brei_dream
        // and Brei_digital, then Brei_front, Brei_side and Brei_back.
        Add<NpcStates>(npc, ("dimensionSprites", Sprites(name + "_real", name + "_dream", name + "_digital")),
            ("directionSprites", Sprites(name + "_front", name + "_side", name + "_back")));
        // The mask and its colour renderer are children at the NPC's own position, so they follow
        // it when it moves.
        Make("SpriteMask", parent: npc.transform).AddComponent<SpriteMask>();
        Make("MaskColor", parent: npc.transform).AddComponent<SpriteRenderer>();
        Balloon(npc.transform);
    }

    static void Balloon(Transform parent)
    {
        // Local (0, 1) puts the balloon one unit above its parent: the player's balloon is at
        // world (0, 1), Brei's at (0, 3) and the save point's at (0, -3).
        GameObject balloon = Make("Balloon", new Vector3(0, 1), parent);
        balloon.AddComponent<SpriteRenderer>();
        Add<SpeechBalManagement>(balloon, ("ballSprites", Sprites("balloon_talk", "balloon_notice")));
    }

    static GameObject Window(string name)
    {
        GameObject window = Make(name);
        window.AddComponent<Image>();
        return window;
    }

    /// <summary>A menu window: an Image whose first child holds its rows, each a flashing Image with its label.</summary>
    static GameObject Menu(string name, params string[] labels)
    {
        GameObject window = Window(name);
        // Rows is made before any other child of the window, so it is always child 0, which Labels
        // relies on.
        Transform rows = Make("Rows", parent: window.transform).transform;
        for (int i = 0; i < labels.Length; i++)
        {
            GameObject row = Make("Row" + i, parent: rows);
            row.AddComponent<Image>();
            row.AddComponent<UiFlashing>();
            // The label is named after its window and row, so MenuWindow4 holds the fifth row's
            // text; an empty string keeps that row out of the report.
            Label(name + i, labels[i], row.transform);
        }
        return window;
    }

    static Text[] Labels(GameObject menu)
    {
        // Child 0 of the window must be Rows and child 0 of each row its Text; children added
        // later, such as ItemPage or HistoryPage, come after Rows and are skipped. Labels come
        // back in row order.
        return menu.transform.GetChild(0).Cast<Transform>().Select(row => row.GetChild(0).GetComponent<Text>()).ToArray();
    }

    static GameObject Make(string name, Vector3 position = default, Transform parent = null, string tag = null, string sprite = null)
    {
        var gameObject = new GameObject(name);
        // The parent is set before localPosition, so the position is taken relative to the parent;
        // a null parent leaves the object at the root.
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = position;
        if (tag != null) { gameObject.tag = tag; }
        // A sprite name adds a SpriteRenderer with a new placeholder sprite of that name.
        if (sprite != null) { gameObject.AddComponent<SpriteRenderer>().sprite = Sprite(sprite); }
        return gameObject;
    }

    static Text Label(string name, string text, Transform parent = null)
    {
        Text label = Make(name, parent: parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>Adds a component with its serialized fields set, as the scene file gives them before Awake.</summary>
    static T Add<T>(GameObject gameObject, params (string field, object value)[] fields) where T : Component, new()
    {
        T component = gameObject.AddComponent<T>();
        foreach ((string field, object value) in fields)
        {
            // GetField does not find a private field declared in a base class of T; an unknown
            // name gives null, and SetValue on it throws, as does a value of the wrong type.
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
        return component;
    }

    /// <summary>
    /// Every call makes a new object, so two sprites named player_front are still different
    /// objects.
    /// </summary>
    static Sprite Sprite(string name) { return new Sprite { name = name }; }
    static Sprite[] Sprites(params string[] names) { return names.Select(Sprite).ToArray(); }
    static AudioClip[] Clips(params string[] names) { return names.Select(n => new AudioClip { name = n }).ToArray(); }
}
