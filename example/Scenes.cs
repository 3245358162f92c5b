/*
 * Hands the engine three scene builders and three ready-made prefabs, then rebuilds each scene's
 * hierarchy in code when the engine loads it. Register only stores the scene methods, which run at
 * load time, but it calls the prefab methods at once, so the prefab roots exist before any scene
 * does. The helpers build on each other: Obj makes and parents an object, Ui adds a RectTransform,
 * and Panel, Txt, Img, Btn, Btns and Sld build UI controls from that. Each scene method builds its
 * objects, assigns the scripts' fields from the references it got back, and ends with Wake on its
 * holders.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes "menu", "editor" and "game" and the prefabs under Resources, built in code as the
/// engine would load them from their files: every public field of the scripts is set here, as the
/// scene sets it. Objects that hold scripts are built inactive and switched on at the end, so
/// their Awake runs after the whole scene is wired, as in a loaded scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Scene builders run only when the engine loads that scene, but each prefab is built here and
    /// its root handed to Engine.RegisterPrefab, which takes it out of the scene as an asset.
    /// Register must therefore run before the first scene load or Resources.Load of these paths.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("menu", BuildMenu);
        Engine.RegisterScene("editor", BuildEditor);
        Engine.RegisterScene("game", BuildGame);
        Engine.RegisterPrefab("Sprites/LevelSelect", LevelSelectPrefab());
        Engine.RegisterPrefab("Sprites/LevelStr", LevelStrPrefab());
        Engine.RegisterPrefab("Sprites/CanvasLoading", CanvasLoadingPrefab());
    }

    #region helpers
    /// <summary>
    /// Passing false to SetParent keeps the new object's local position, rotation and scale as they
    /// are rather than its world pose, so a child starts at its parent's origin. A null parent
    /// leaves it a root object.
    /// </summary>
    static GameObject Obj(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    /// <summary>
    /// The position is set in world space after parenting, so the object lands on that point
    /// whatever its parent's pose. For example, the wall Top sits at world (0, 20, 0) under rama.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, Vector3 position)
    {
        GameObject go = Obj(name, parent);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// A UI element: an object with a RectTransform.
    /// </summary>
    static GameObject Ui(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<RectTransform>();
        return go;
    }

    /// <summary>
    /// A panel: a UI element with a background Image.
    /// </summary>
    static GameObject Panel(string name, GameObject parent)
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>();
        return go;
    }

    /// <summary>
    /// A script holder, built inactive; Wake switches it on once the scene is wired.
    /// </summary>
    static GameObject Holder(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Switching a root on also wakes the active objects under it, because the engine's Wake
    /// recurses into children. One holder per tree is therefore enough, and holders wake in
    /// argument order.
    /// </summary>
    static void Wake(params GameObject[] holders)
    {
        foreach (GameObject go in holders)
        {
            go.SetActive(true);
        }
    }

    static Text Txt(string name, GameObject parent, string text)
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent)
    {
        return Ui(name, parent).AddComponent<Image>();
    }

    /// <summary>
    /// A button with its Image; with a label, a child Text holds it.
    /// </summary>
    static Button Btn(string name, GameObject parent, string label)
    {
        GameObject go = Ui(name, parent);
        Image im = go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        // The button tints the Image on its own object.
        b.targetGraphic = im;
        // Null makes an icon-only button with no Text child. An empty string still makes the
        // child, and the popup buttons use that.
        if (label != null)
        {
            Txt("Text", go, label);
        }
        return b;
    }

    /// <summary>
    /// Each name serves as both object name and label, and the array keeps the order of the names.
    /// For example, Editor, Community, Create and Exit become elements 0 to 3 of the menu's
    /// MainButtons.
    /// </summary>
    static Button[] Btns(GameObject parent, params string[] names)
    {
        Button[] list = new Button[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            list[i] = Btn(names[i], parent, names[i]);
        }
        return list;
    }

    /// <summary>
    /// A slider with a child Image (its gradient) and a child Text (its value label).
    /// </summary>
    static Slider Sld(string name, GameObject parent, float min, float max, float value, bool whole)
    {
        GameObject go = Ui(name, parent);
        Slider s = go.AddComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        s.wholeNumbers = whole;
        // The range and wholeNumbers go in before the value, so the value is clamped and rounded
        // against the final range and not the default 0 to 1.
        s.value = value;
        Img("Background", go);
        // "#0" shows the starting value rounded to a whole number with at least one digit: 1 gives
        // "1", 0 gives "0" and 0.4 would give "0".
        Txt("Value", go, value.ToString("#0"));
        return s;
    }

    static Camera MainCamera(GameObject go, float size)
    {
        // The tag is what Camera.main finds, and the engine's mouse picking goes through
        // Camera.main.
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0f, 0f, -10f);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        // An orthographic size is half the visible height, so 5 shows 10 units from top to bottom,
        // and the editor and game cameras at 10 show 20.
        cam.orthographicSize = size;
        return cam;
    }

    /// <summary>
    /// The popup panel of a Popup: its text and the left, middle and right buttons, each labelled by
    /// a child Text.
    /// </summary>
    static void PopupPanel(Popup popup, GameObject canvas)
    {
        GameObject panel = Panel("PopupMenu", canvas);
        popup.PopupMenu = panel;
        popup.PopupText = Txt("PopupText", panel, "");
        // All three labels are empty strings and not null, so each button still gets a Text child.
        // PopupButtons holds them left, middle, right.
        popup.PopupButtons = new Button[] { Btn("PopupLeft", panel, ""), Btn("PopupMiddle", panel, ""), Btn("PopupRight", panel, "") };
    }
    #endregion

    #region menu
    static void BuildMenu()
    {
        // The menu camera carries no scripts, so it is a plain active object and not a holder.
        MainCamera(Obj("Main Camera", null), 5f);
        GameObject canvas = Ui("Canvas", null);

        GameObject mainScene = Ui("MainScene", canvas);
        mainScene.AddComponent<Animator>();
        Button[] mainButtons = Btns(mainScene, "Editor", "Community", "Create", "Exit");
        Button options = Btn("Options", mainScene, "Options");

        // The level list opens when Editor or Community is clicked.
        GameObject selectEditor = Ui("SelectEditor", canvas);
        selectEditor.SetActive(false);
        selectEditor.AddComponent<Animator>();
        Button[] selectEditorButtons = Btns(selectEditor, "Back");
        GameObject content = Ui("Content", selectEditor);
        GameObject levs = Ui("Levels", content);

        GameObject login = Panel("Login", canvas);
        GameObject register = Panel("Register", canvas);
        login.SetActive(false);
        register.SetActive(false);
        GameObject character = Ui("character", canvas);
        character.AddComponent<RapidBlurEffect>().enabled = false;
        character.AddComponent<Animator>();
        GameObject fonniz = Img("fonniz", canvas).gameObject;
        GameObject hel = Img("hel", canvas).gameObject;
        GameObject mainMenu = Ui("MainMenu", canvas);
        GameObject log = Ui("Log", mainMenu);
        GameObject pol = Ui("Pol", mainMenu);
        GameObject loginMenu = Ui("LoginMenu", canvas);
        Text welcome = Txt("Welcome", loginMenu, "");
        // Logout is a child of Welcome, so hiding Welcome also hides the logout button.
        welcome.gameObject.SetActive(false);
        Button logout = Btn("Logout", welcome.gameObject, "Logout");
        GameObject loginButton = Btn("LoginButton", loginMenu, "Login").gameObject;
        GameObject createAccount = Btn("CreateAccount", loginMenu, "Create account").gameObject;
        GameObject helpButtons = Ui("HelpButtons", canvas);
        GameObject[] help = new GameObject[] { Btn("HelpEditor", helpButtons, "?").gameObject, Btn("HelpCommunity", helpButtons, "?").gameObject };
        Image fade = Img("Fade", canvas);
        // Black with alpha 0, so the overlay starts fully transparent. SelectLevel receives it
        // below as Loading.
        fade.color = new Color(0f, 0f, 0f, 0f);

        // The grid of local levels to play sits on the main screen.
        GameObject community = Holder("CommunityLevels", mainScene);
        GameObject communityContent = Ui("CommunityContent", community);
        // CommunityLevels is a holder under the active MainScene, so its script waits for the
        // final Wake like the menu's.
        SelectLevelCommunity slc = community.AddComponent<SelectLevelCommunity>();
        slc.content = communityContent;
        slc.NumberLevel = 12;
        slc.NumberRow = 4;
        slc.PosStart = new Vector2(-550f, 120f);
        slc.WeightHeight = new Vector2(220f, 150f);

        // The menu holder is a root. Its scripts stay asleep while every field below and the
        // button listeners are set.
        GameObject menu = Holder("Menu", null);
        menu.AddComponent<Settings>();
        menu.AddComponent<AudioSource>();
        SelectMenu sm = menu.AddComponent<SelectMenu>();
        sm.MainButtons = mainButtons;
        sm.SelectEditorButtons = selectEditorButtons;
        sm.HelpButtons = help;
        sm.MainScene = mainScene;
        sm.SelectEditor = selectEditor;
        sm.Login = login;
        sm.Register = register;
        sm.character = character;
        sm.fonniz = fonniz;
        sm.hel = hel;
        sm.MainMenu = mainMenu;
        sm.Log = log;
        sm.Pol = pol;
        sm.LoginMenu = loginMenu;
        sm.Welcome = welcome.gameObject;
        sm.LoginButton = loginButton;
        sm.CreateAccount = createAccount;
        // 4410 samples of one channel at 44100 Hz make a clip 0.1 s long, not streamed.
        sm.clickSFX = AudioClip.Create("click", 4410, 1, 44100, false);
        // The buttons that call the menu's public methods.
        loginButton.GetComponent<Button>().onClick.AddListener(sm.Login_show);
        createAccount.GetComponent<Button>().onClick.AddListener(sm.Register_show);
        logout.onClick.AddListener(sm.Logout);
        options.onClick.AddListener(sm.Options);
        // SelectLevel shares the holder with SelectMenu. It gets the same 12-level, 4-row layout
        // values as the community grid but fills the editor list's Content and Levels.
        SelectLevel sl = menu.AddComponent<SelectLevel>();
        sl.content = content;
        sl.levs = levs;
        sl.Loading = fade;
        sl.NumberLevel = 12;
        sl.NumberRow = 4;
        sl.PosStart = new Vector2(-550f, 120f);
        sl.WeightHeight = new Vector2(220f, 150f);
        PopupPanel(menu.AddComponent<Popup>(), canvas);

        // The menu's scripts wake first, then the community grid's.
        Wake(menu, community);
    }
    #endregion

    #region editor
    /// <summary>
    /// The order of these three arrays fixes the order of Draw_my.MenuButtons: the 16 tool buttons
    /// take indexes 0 to 15, ObjectButtons 16 to 21, and DrawButtons 22 and 23.
    /// </summary>
    static readonly string[] ToolButtons = { "Button_move", "Button_polygon", "Button_box", "Button_line", "Button_circle", "Button_color", "Button_grid", "Button_play", "Button_foto", "Button_setting", "Button_rename", "Button_duplicate", "Button_delete", "Button_help", "Button_upload", "Button_exit" };
    static readonly string[] ObjectButtons = { "Button_erase", "Button_rotate", "Button_scale", "Button_physic", "Button_layer", "Button_lock" };
    static readonly string[] DrawButtons = { "Button_create", "Button_addpoint" };

    static void BuildEditor()
    {
        // The camera is the holder for every editor script, so nothing on it wakes until the last
        // line of this method.
        GameObject camObj = Holder("Main Camera", null);
        Camera cam = MainCamera(camObj, 10f);
        // Components are added in the order their Start and Update run, because the engine steps
        // behaviours in creation order.
        camObj.AddComponent<Settings>();
        // SliderColor starts before Draw_my, so the swatch that Draw_my.Start sets (a new level's
        // grey, or the colour of the level it loads) is not painted over by the sliders' first value.
        SliderColor sc = camObj.AddComponent<SliderColor>();
        Draw_my dm = camObj.AddComponent<Draw_my>();
        camObj.AddComponent<RapidBlurEffect>().enabled = false;
        SliderLayer sly = camObj.AddComponent<SliderLayer>();
        SliderBackgroundColor sbc = camObj.AddComponent<SliderBackgroundColor>();
        camObj.AddComponent<PointMarker>();
        camObj.AddComponent<Drag>();
        camObj.AddComponent<Ramka>();
        SliderPhysic sp = camObj.AddComponent<SliderPhysic>();
        Popup popup = camObj.AddComponent<Popup>();
        Keyboard kb = camObj.AddComponent<Keyboard>();

        // After the camera, so that Draw_my.Update has taken the pointer's position each frame
        // before the fingers are handled.
        Obj("LeanTouch", null).AddComponent<Lean.LeanTouch>();

        GameObject objects = Obj("Objects", null);
        // The clipboard is inactive: its copies are no live shapes.
        GameObject copyObj = Obj("CopyObj", null);
        copyObj.SetActive(false);
        GameObject centr = Obj("Centr", null);
        GameObject rama = Obj("rama", null);
        // The four walls under rama each carry a Rigidbody2D. They stand 20 above and below the
        // origin and 30 to the left and right.
        Obj("Top", rama, new Vector3(0f, 20f, 0f)).AddComponent<Rigidbody2D>();
        Obj("Bottom", rama, new Vector3(0f, -20f, 0f)).AddComponent<Rigidbody2D>();
        Obj("Left", rama, new Vector3(-30f, 0f, 0f)).AddComponent<Rigidbody2D>();
        Obj("Right", rama, new Vector3(30f, 0f, 0f)).AddComponent<Rigidbody2D>();
        // The player starts 5 to the left of the origin and Finish 5 to the right. Hel, with its
        // Wheel under it, is what Draw_my receives as Hel.
        GameObject player = Obj("PlayerObj", null, new Vector3(-5f, 0f, 0f));
        GameObject hel = Obj("Hel", player);
        hel.AddComponent<Rigidbody2D>();
        Obj("Wheel", hel).AddComponent<Rigidbody2D>();
        GameObject finish = Obj("Finish", null, new Vector3(5f, 0f, 0f));

        GameObject canvas = Ui("CanvasMenu", null);
        Text toolText = Txt("ToolText", canvas, "");
        GameObject tools = Ui("Tools", canvas);
        GameObject menuObject = Ui("MenuObject", canvas);
        GameObject menuDraw = Ui("MenuDraw", canvas);
        // 16 + 6 + 2 = 24 buttons, all icon-only (null label). Each is parented to the menu it
        // belongs to.
        Button[] menuButtons = new Button[ToolButtons.Length + ObjectButtons.Length + DrawButtons.Length];
        int n = 0;
        foreach (string name in ToolButtons) { menuButtons[n++] = Btn(name, tools, null); }
        foreach (string name in ObjectButtons) { menuButtons[n++] = Btn(name, menuObject, null); }
        foreach (string name in DrawButtons) { menuButtons[n++] = Btn(name, menuDraw, null); }
        // IndexOf into ToolButtons gives 5, and that is also the index in menuButtons because the
        // tool buttons fill the array first. SliderColor and Draw_my share this one Image as
        // ColorButton.
        Image colorButton = menuButtons[Array.IndexOf(ToolButtons, "Button_color")].GetComponent<Image>();
        Image colorStroke = Img("ColorStroke", tools);
        // The toolbar's depth slider is not whole-numbered. The layer panel's LayerDEPTH below has
        // the same -1 to 10 range but moves in whole steps.
        Slider depth = Sld("DEPTH", tools, -1f, 10f, 0f, false);

        GameObject selectColor = Panel("SelectColor", canvas);
        Image alphaSpr = Img("SliderA_spr", selectColor);
        sc.ColorButton = colorButton;
        sc.SelectColor = selectColor;
        sc.SliderR = Sld("SliderR", selectColor, 0f, 1f, 1f, false);
        sc.SliderG = Sld("SliderG", selectColor, 0f, 1f, 1f, false);
        sc.SliderB = Sld("SliderB", selectColor, 0f, 1f, 1f, false);
        sc.SliderA = Sld("SliderA", selectColor, 0f, 1f, 1f, false);
        sc.SliderA_spr = alphaSpr;

        GameObject selectLayer = Panel("SelectLayer", canvas);
        sly.SelectLayer = selectLayer;
        sly.Objects = objects;
        sly.Centr = centr;
        // ORDER and LayerDEPTH are whole-numbered, so they move in steps of 1 from their start at
        // 0.
        sly.ORDER = Sld("ORDER", selectLayer, 0f, 10f, 0f, true);
        sly.DEPTH = Sld("LayerDEPTH", selectLayer, -1f, 10f, 0f, true);
        // Back, Top, BackStep and TopStep become SliderLayer's MenuButtons 0 to 3.
        sly.MenuButtons = Btns(selectLayer, "Back", "Top", "BackStep", "TopStep");

        GameObject settingMenu = Panel("SettingMenu", canvas);
        sbc.SettingMenu = settingMenu;
        // The background sliders start at 0, while the colour picker's start at 1. Slider names
        // repeat across panels, so only their parents tell them apart.
        sbc.SliderR = Sld("SliderR", settingMenu, 0f, 1f, 0f, false);
        sbc.SliderG = Sld("SliderG", settingMenu, 0f, 1f, 0f, false);
        sbc.SliderB = Sld("SliderB", settingMenu, 0f, 1f, 0f, false);
        // SliderGrid runs from 0.1 to 5 and starts at 1, so its label reads "1".
        sbc.SliderGrid = Sld("SliderGrid", settingMenu, 0.1f, 5f, 1f, false);

        GameObject physicMenu = Panel("PhysicMenu", canvas);
        sp.PhysicMenu = physicMenu;

        GameObject keyboardGroup = Panel("KeyboardGroup", canvas);
        // KeyboardGroup and MenuHelpMobile start hidden, while MenuHelp starts shown.
        keyboardGroup.SetActive(false);
        kb.KeyboardGroup = keyboardGroup;
        kb.KeyboardTip = Txt("KeyboardTip", keyboardGroup, "");
        kb.KeyboardInput = Ui("KeyboardInput", keyboardGroup).AddComponent<InputField>();
        kb.KeyboardOK = Btn("KeyboardOK", keyboardGroup, "OK");

        GameObject menuHelp = Panel("MenuHelp", canvas);
        GameObject menuHelpMobile = Panel("MenuHelpMobile", canvas);
        menuHelpMobile.SetActive(false);
        Button closeHelp = Btn("CloseHelp", menuHelpMobile, "X");
        PopupPanel(popup, canvas);

        dm.text_tool = toolText;
        dm.Objects = objects;
        dm.CopyObj = copyObj;
        dm.MainCamera = cam;
        // One camera serves as both MainCamera and inputCamera.
        dm.inputCamera = cam;
        dm.MenuObject = menuObject;
        dm.MenuDraw = menuDraw;
        dm.Hel = hel;
        dm.MenuButtons = menuButtons;
        dm.ColorButton = colorButton;
        dm.ColorButtonStroke = colorStroke;
        dm.DEPTH = depth;
        dm.rama = rama;
        dm.Centr = centr;
        dm.KeyboardGroup = keyboardGroup;
        dm.CanvasMenu = canvas;
        dm.MenuHelp = menuHelp;
        dm.MenuHelpMobile = menuHelpMobile;
        dm.PlayerObj = player;
        dm.Finish = finish;
        closeHelp.onClick.AddListener(dm.closed_help);

        // Only the camera holds scripts that wait. LeanTouch was active from the moment it was
        // made.
        Wake(camObj);
    }
    #endregion

    #region game
    static void BuildGame()
    {
        // This camera carries only a disabled blur, so it needs no holder. MainCamera returns the
        // Camera, and its gameObject takes the effect.
        MainCamera(Obj("Main Camera", null), 10f).gameObject.AddComponent<RapidBlurEffect>().enabled = false;
        GameObject canvas = Ui("Canvas", null);
        // GameUI's holder stays off until every field below is set and the menus are hidden.
        GameObject ui = Holder("GameUI", null);
        ui.AddComponent<Settings>();
        GameUI g = ui.AddComponent<GameUI>();
        PopupPanel(ui.AddComponent<Popup>(), canvas);
        ui.AddComponent<StaticObjects>();
        ui.AddComponent<GBgame>();

        g.ControlButtons = Ui("ControlButtons", canvas);
        g.MainButtons = Btns(g.ControlButtons, "Pause");
        g.Times = Txt("Times", g.ControlButtons, "");
        g.PauseMenu = Panel("PauseMenu", canvas);
        g.PauseButtons = Btns(g.PauseMenu, "Resume", "Restart", "Edit", "Exit");
        g.PauseCommunityMenu = Panel("PauseCommunityMenu", canvas);
        g.PauseCommunityButtons = Btns(g.PauseCommunityMenu, "ResumeComm", "RestartComm", "ExitComm");
        g.PauseCommunityMenuLogin = Panel("PauseCommunityMenuLogin", canvas);
        g.PauseCommunityButtonsLog = Btns(g.PauseCommunityMenuLogin, "ResumeCommLog", "RestartCommLog", "DeleteCommLog", "ExitCommLog");
        g.FinishMenu = Panel("FinishMenu", canvas);
        g.FinishButtons = Btns(g.FinishMenu, "RestartF", "EditF", "ExitF");
        g.TimesEnd = Txt("TimesEnd", g.FinishMenu, "");
        g.FinishMenuCommunity = Panel("FinishMenuCommunity", canvas);
        g.FinishButtonsCommunity = Btns(g.FinishMenuCommunity, "RestartFComm", "ExitFComm");
        g.Dead = Panel("Dead", canvas);
        g.TextDead = Txt("TextDead", g.Dead, "");
        g.HelpButton = Btn("HelpButton", canvas, "?").gameObject;
        g.GameMenu = Panel("GameMenu", canvas);
        // Every menu but ControlButtons is hidden before the final Wake, so the scripts wake with
        // only the control buttons showing.
        foreach (GameObject m in new GameObject[] { g.PauseMenu, g.PauseCommunityMenu, g.PauseCommunityMenuLogin, g.FinishMenu, g.FinishMenuCommunity, g.Dead, g.HelpButton, g.GameMenu })
        {
            m.SetActive(false);
        }

        GameObject body = Obj("Body", null);
        // A 2 by 2 square collider centred on Body, corners from (-1, -1) to (1, 1).
        body.AddComponent<PolygonCollider2D>().points = new Vector2[] { new Vector2(-1f, -1f), new Vector2(1f, -1f), new Vector2(1f, 1f), new Vector2(-1f, 1f) };
        body.AddComponent<Rigidbody2D>();
        // Body is not a holder, so Movement goes on after the collider and Rigidbody2D are already
        // in place.
        body.AddComponent<Movement>();

        GameObject character = Obj("character", null, new Vector3(3f, 0f, 0f));
        Mesh mesh = new Mesh();
        // A unit square from (0, 0) to (1, 1), placed at the character's position (3, 0, 0).
        mesh.vertices = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(1f, 1f, 0f), new Vector3(0f, 1f, 0f) };
        // Both triangles, (0, 2, 1) and (0, 3, 2), wind clockwise as seen from the camera at z
        // -10, which Unity draws as front faces.
        mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
        BoneWeight[] weights = new BoneWeight[4];
        for (int i = 0; i < weights.Length; i++)
        {
            weights[i].boneIndex0 = 0;
            // Every vertex is tied to bone 0: vertices 0 and 1 on the bottom edge with weight 1,
            // and vertices 2 and 3 on the top edge with 0.5.
            weights[i].weight0 = i < 2 ? 1f : 0.5f;
        }
        mesh.boneWeights = weights;
        // The mesh is on the renderer before SkinnedMesh is added, so it is already in place when
        // that script goes on.
        character.AddComponent<SkinnedMeshRenderer>().sharedMesh = mesh;
        character.AddComponent<SkinnedMesh>();

        Wake(ui);
    }
    #endregion

    #region prefabs
    static GameObject LevelSelectPrefab()
    {
        GameObject root = Ui("LevelSelect", null);
        // The root is made inactive before any component goes on, so nothing on the asset wakes
        // while it is still a scene object. RegisterPrefab then marks the root active so copies
        // start active.
        root.SetActive(false);
        Image im = root.AddComponent<Image>();
        root.AddComponent<Button>().targetGraphic = im;
        Txt("Name", root, "");
        Txt("User", root, "");
        Img("Picture", root);
        return root;
    }

    static GameObject LevelStrPrefab()
    {
        // An empty UI root: copies get only the RectTransform.
        GameObject root = Ui("LevelStr", null);
        root.SetActive(false);
        return root;
    }

    static GameObject CanvasLoadingPrefab()
    {
        GameObject root = Ui("CanvasLoading", null);
        root.SetActive(false);
        Image im = Img("Loading", root);
        im.color = Color.black;
        // The Loading script sits on the child image, so in a copy it wakes once the active root
        // is instantiated.
        im.gameObject.AddComponent<Loading>();
        return root;
    }
    #endregion
}
