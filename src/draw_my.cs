/*
 * Runs a touch-and-mouse 2D level editor in Unity. Shapes are RageSpline objects under the Objects
 * root, drawn with polygon, box, circle and line tools, picked by tap or lasso, grouped under
 * Centr to be moved, rotated or scaled together, and saved as one LZMA-compressed JSON file per
 * level. Lean touch events carry most of the control flow: a drag starts a shape through delayed
 * Invoke calls into the began* methods or CreatePolygon, later drag events reshape it through the
 * update_* methods, and finger up or a double tap finishes it with add_obj. Shared state lives in
 * static fields (tool, AddPoint, object_sel, mousePos) and in GB globals (Rage, tool, Order,
 * Depth, Grid); Update recomputes mousePos each frame, and the drawing methods read that cached
 * value rather than the pointer. Many UI side effects go out through SendMessage, which calls
 * methods by name on the other components of this same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;
using System.Globalization;
using System.IO;

/// <summary>
/// Start looks up MenuButtons by GameObject name, so every name used in Start must exist among
/// them, or the dictionary lookup throws KeyNotFoundException.
/// </summary>
public class Draw_my : MonoBehaviour
{
    /// <summary>
    /// Shows the GB.tool string, such as "tool:scale"; set_color reads the old text before
    /// overwriting it, to learn which tool is being left.
    /// </summary>
    public Text text_tool;
    /// <summary>
    /// Root parent of every saved shape. Save walks its RageSpline children, and Start calls
    /// DontDestroyOnLoad on it so the shapes outlive the switch to the "game" scene.
    /// </summary>
    public GameObject Objects;
    /// <summary>
    /// Clipboard holder: Ctrl+C clones the selection under it, and Ctrl+V clones its children back
    /// under Objects.
    /// </summary>
    public GameObject CopyObj;
    public Camera MainCamera;
    public GameObject MenuObject;
    public GameObject MenuDraw;
    public GameObject Hel;
    public Button[] MenuButtons;
    /// <summary>
    /// Current fill colour: new shapes take their fill from it, Save stores it, and sel_all_objects
    /// overwrites it with the fill of the selected shape. Start reassigns it to the Image of
    /// Button_color.
    /// </summary>
    public Image ColorButton;
    public Image ColorButtonStroke;
    public string Test_level;
    /// <summary>
    /// Its value is copied into GB.Depth, the z plane that Update projects the pointer onto and
    /// that new shapes are placed on.
    /// </summary>
    public Slider DEPTH;
    Text[] text_DEPTH;

    /// <summary>
    /// Button name to Button, filled once in Start; a repeated name in MenuButtons would make
    /// Dictionary.Add throw ArgumentException.
    /// </summary>
    private Dictionary<string, Button> b = new Dictionary<string, Button>();
    /// <summary>
    /// While true, Update rescales the point and handle markers and the selection outlines every
    /// frame to follow the camera scale.
    /// </summary>
    private bool isSelecting = false;
    /// <summary>
    /// Static, so it keeps its value across scene loads. Start highlights the move button only
    /// while it equals "select".
    /// </summary>
    public static string tool = "select";
    /// <summary>
    /// 1 while a shape is being drawn or edited, or while rotate or scale is active; 0 in plain
    /// select mode. Tap-select and lasso need 0, and delete checks it through EditPoint.
    /// </summary>
    public static int AddPoint = 0;
    public List<Vector3> pointsList;
    public LineRenderer line, lineDraw;
    /// <summary>
    /// Static current selection. sel_all_objects parents its unlocked members under Centr so that
    /// group transforms apply to them.
    /// </summary>
    public static List<RageSpline> object_sel = new List<RageSpline>();
    Ray ray;
    RaycastHit hit;
    /// <summary>
    /// Pointer distance from Centr when a scale gesture starts. The drag sets the scale to
    /// sav_scale times current distance / distance_st; a start 2 units away and a pointer now 3
    /// units away give 1.5 times.
    /// </summary>
    private float distance_st;  //SCALE
    private float hypotenuse, hypotenuse2;  //SCALE
    private Vector3 sav_scale;  //SCALE
    /// <summary>
    /// Pointer angle around Centr minus Centr's own angle, taken at finger down, so a new rotate
    /// drag continues from the current orientation without a jump.
    /// </summary>
    private float baseAngle;  //ROTATE
    /// <summary>
    /// Holds finger.Index of the latest finger down; the single-finger handlers act only while it
    /// is 0.
    /// </summary>
    private int fingersCount = 0;

    /// <summary>
    /// Pointer on the z = GB.Depth plane, snapped to the grid or rounded to 3 decimals by Update;
    /// mousePos_no_grid keeps the raw point for the lasso trail.
    /// </summary>
    public static Vector3 mousePos;
    public static Vector3 mousePos_no_grid;
    /// <summary>
    /// Gate for select_object and for the lasso: set on finger down, cleared on finger up, and set
    /// again by code that selects a shape on purpose.
    /// </summary>
    private bool draw_line;
    public Camera inputCamera;
    /// <summary>
    /// 1 while a finger is shaping the current object; the drag handlers call the update_* methods
    /// only while it is 1.
    /// </summary>
    public int Draw;
    /// <summary>
    /// 1 while a polygon is built point by point; 0 for box, circle and line, and when an existing
    /// shape is reopened. update_line switches to an open-path outline while it is 1.
    /// </summary>
    public int CreateObj;
    /// <summary>
    /// Copy of AddPoint taken each frame in Update; remove_obj deletes only when it is 0.
    /// </summary>
    public int EditPoint;
    /// <summary>
    /// Index of the next point of the shape under construction. It is reset to 0 when a shape is
    /// finished or reopened, and the began* methods branch on it being 0 or 1.
    /// </summary>
    public int count;
    /// <summary>
    /// 0 until the first drag event of a gesture, then 1 until finger up, so the branch in
    /// OnFingerDrag that starts a shape runs once per gesture.
    /// </summary>
    private int drag;
    /// <summary>
    /// GameObject of the shape being created, edited or loaded; add_obj and edit_obj rename and
    /// retag it.
    /// </summary>
    public GameObject boxColliderObj;
    public PolygonCollider2D Collider2D;
    public MeshFilter mfil;
    private float posX;
    private float posY;
    public Vector3 pos_move;
    public GameObject rama;
    public Material grid;
    public GameObject Centr;
    public GameObject KeyboardGroup;
    public GameObject CanvasMenu;
    public GameObject MenuHelp;
    public GameObject MenuHelpMobile;
    public string json;
    public GameObject PlayerObj;
    public GameObject Finish;
    /// <summary>
    /// Running sum of the selected renderers' bounds centres. Only its averaged z ends up in
    /// Centr's position, and it is zeroed after each use.
    /// </summary>
    private Vector3 groupVectors;
    /// <summary>
    /// Toggle counters for the tool and panel buttons. CancelSelect zeroes them all, so opening one
    /// tool or panel resets the others.
    /// </summary>
    private int showRotate;
    private int showScale;
    private int showC;
    private int showP;
    private int showL;
    private int showG;
    /// <summary>
    /// Lock button state, 1 closed and 0 open. sel_all_objects overwrites it with the locked value
    /// of the shape it processes last.
    /// </summary>
    private int lockObj;
    private int showSetting;
    private int showPoint;
    private JointMotor2D jm;

    /// <summary>
    /// Reused by Save and Load: Save clears its object list before refilling it, and Load
    /// overwrites its fields in place.
    /// </summary>
    SaveClass SaveJSON = new SaveClass();
    public static SettingsClass SettingsJSON = new SettingsClass();

    /// <summary>
    /// Default marker and outline widths; Start replaces them with 1, 0.3 and 0.2. Each use
    /// multiplies them by MainCamera's local x scale, so markers keep their size on screen when the
    /// view is scaled.
    /// </summary>
    public static float point_size = 0.2f;
    public static float line_size = 0.125f;
    public static float point_line_size = 0.04f;

    /// <summary>
    /// Writes the level file. Every shape is flattened into an objects_prop entry, the whole
    /// SaveClass goes to JSON, each number in the text is rounded, and the UTF-8 bytes are
    /// LZMA-compressed into persistentDataPath/levels/GB.LevelName. Load reads the same format
    /// back.
    /// </summary>
    public void Save()
    {
        // Clears the list so a repeated save does not append the shapes a second time.
        SaveJSON.obj.Clear();
        // The true argument includes inactive shapes, so hidden objects are saved too.
        RageSpline[] children = Objects.GetComponentsInChildren<RageSpline>(true);
        foreach (RageSpline rage in children)
        {
            Renderer renRage = rage.GetComponent<Renderer>();
            // Moves each shape directly under Objects, out of Centr if it was grouped, and sets
            // its sibling index to its sorting order, so the hierarchy follows draw order.
            rage.gameObject.transform.parent = Objects.transform;
            rage.transform.SetSiblingIndex(renRage.sortingOrder);
            // A polygon still open for editing is stored under the finished name "p"; only
            // "p_edit" is renamed here.
            if (rage.name == "p_edit") { rage.name = "p"; }
            // Field letters map as follows: p position, v spline points, r z rotation, s scale, c
            // fill colour, t name, m mass, f friction, b bounce, o coll, l sorting order, i layer,
            // g vertex density, z locked, k rot. Only y and z are rounded at this step, but the
            // regex pass below rounds every number.
            SaveJSON.obj.Add(new objects_prop { p = new Vector3(rage.transform.position.x, (float)Math.Round(rage.transform.position.y, 3), (float)Math.Round(rage.transform.position.z, 3)), v = rage.spline.points, r = rage.transform.rotation.eulerAngles.z, s = new Vector2(rage.transform.localScale.x, rage.transform.localScale.y), c = new Vector4(rage.GetFillColor1().r, rage.GetFillColor1().g, rage.GetFillColor1().b, rage.GetFillColor1().a), t = rage.name, m = rage.mass, f = rage.friction, b = rage.bounce, o = rage.coll, l = renRage.sortingOrder, i = rage.layer, g = rage.VertexDensity, z = rage.locked, k = rage.rot });
        }
        SaveJSON.player = new Vector2(PlayerObj.transform.position.x, PlayerObj.transform.position.y);
        SaveJSON.fin = new Vector2(Finish.transform.position.x, Finish.transform.position.y);
        SaveJSON.grid = GB.Grid;
        SaveJSON.col = ColorButton.color;
        SaveJSON.b_col = new Vector3(Camera.main.backgroundColor.r, Camera.main.backgroundColor.g, Camera.main.backgroundColor.b);
        SaveJSON.cam_pos = inputCamera.transform.position;
        // Stored as a fixed 0.6, which Load applies as the input camera's uniform local scale, so
        // a reopened level always starts at that scale.
        SaveJSON.cam_scal = 0.6f;
        string jsonString = JsonUtility.ToJson(SaveJSON);
        // Matches signed numeric runs in the JSON text. Each match is rounded to 3 decimals; for
        // example, 1.23456 becomes 1.235. JSON numbers take a point whatever the device's language.
        string pattern = "[+-]?\\d[\\d\\.]*";
        // Works on the text, so nested values such as spline points, colours and camera data all
        // lose precision past 3 decimals before compression.
        string savv = Regex.Replace(jsonString, pattern, new MatchEvaluator(delegate (Match m) { return Math.Round(double.Parse(m.Groups[0].Value, CultureInfo.InvariantCulture), 3).ToString(CultureInfo.InvariantCulture); }));
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(savv);
        // Compressed with LZMA; Load expects exactly this byte layout and decompresses before
        // parsing.
        byte[] arrComp = LZMAtools.CompressByteArrayToLZMAByteArray(bytes);
        // The file has no extension; foto_scene writes its thumbnail beside it as LevelName +
        // ".jpg". WriteAllBytes replaces an existing file.
        File.WriteAllBytes(Application.persistentDataPath + "/levels/" + GB.LevelName, arrComp);
    }
   
    /// <summary>
    /// Reverses Save: it decompresses, parses into SaveJSON, restores camera, colours, player and
    /// finish, and then rebuilds or restores the shapes. If the file does not exist, nothing
    /// changes.
    /// </summary>
    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/levels/" + GB.LevelName))
        {
            byte[] result = File.ReadAllBytes(Application.persistentDataPath + "/levels/" + GB.LevelName);
            byte[] arrDecomp = LZMAtools.DecompressLZMAByteArrayToByteArray(result);
            string newTEXT = Encoding.UTF8.GetString(arrDecomp);
            // FromJsonOverwrite keeps the current value of any field the file lacks, because
            // SaveJSON is reused rather than recreated.
            JsonUtility.FromJsonOverwrite(newTEXT, SaveJSON);
            inputCamera.transform.position = SaveJSON.cam_pos;
            inputCamera.transform.localScale = new Vector3(SaveJSON.cam_scal, SaveJSON.cam_scal, SaveJSON.cam_scal);
            ColorButton.color = SaveJSON.col;
            // Sent after ColorButton.color is assigned, so any receiver that reads that colour
            // sees the loaded value.
            SendMessage("LoadChangeColor");
            Camera.main.backgroundColor = new Color(SaveJSON.b_col.x, SaveJSON.b_col.y, SaveJSON.b_col.z, 1f);
            print("load_level " + GBgame.load_level);
            // False means a fresh editor open: the shapes are built from the data. True means a
            // return from the game scene, where Objects was kept by DontDestroyOnLoad: the scene's
            // own Objects is destroyed, the reference is looked up again by name, and
            // load_obj_physic restores the shapes already present instead of creating new ones.
            if (!GBgame.load_level)
            {
                load_obj(SaveJSON.obj);
            }
            else
            {
                Destroy(Objects);
                Objects = GameObject.Find("Objects");
                load_obj_physic(SaveJSON.obj);
            }
            PlayerObj.transform.position = SaveJSON.player;
            Finish.transform.position = SaveJSON.fin;
            GB.Grid = SaveJSON.grid;
        }
    }

    /// <summary>
    /// Makes the marker obj the single selected control point. Its id is the digits of its name, so
    /// "Point 12" gives 12; a name with no digits makes int.Parse throw FormatException.
    /// </summary>
    public void SelectPoint(GameObject obj)
    {
        GB.selectedControlPoints.Clear();
        SendMessage("clear_point");
        int id_obj = int.Parse(Regex.Replace(obj.name, "[^0-9]", ""));
        if (GB.selectedControlPoints.Contains(id_obj)) return;
        GB.selectedControlPoints.Add(id_obj);
        // Highlights the chosen marker with a yellow fill and a white outline, then rebuilds its
        // mesh so the colours show.
        obj.GetComponent<RageSpline>().SetFillColor1(new Color(1f, 1f, 0f, 1f));
        obj.GetComponent<RageSpline>().SetOutlineColor1(new Color(1f, 1f, 1f, 1f));
        obj.GetComponent<RageSpline>().RefreshMeshInEditor(true, true);
    }

    /// <summary>
    /// Fades out a Loading object if one exists, and builds lineDraw, the world-space lasso trail,
    /// empty and white.
    /// </summary>
    void Awake()
    {
        if (GameObject.Find("Loading"))
        {
            GameObject.Find("Loading").SendMessage("FadeOut");
        }

        lineDraw = gameObject.AddComponent<LineRenderer>();
        lineDraw.material = new Material(Shader.Find("Sprites/Default"));
        lineDraw.positionCount = 0;
        lineDraw.startWidth = 0.1f;
        lineDraw.endWidth = 0.1f;
        lineDraw.startColor = Color.white;
        lineDraw.endColor = Color.white;
        lineDraw.useWorldSpace = true;

        pointsList = new List<Vector3>();
    }

    /// <summary>
    /// Hides every panel and zeroes every toggle counter. The *_object handlers depend on this
    /// zeroing, reached directly or through set_color, to decide whether a click opens or closes.
    /// </summary>
    void CancelSelect()
    {
        SendMessage("hide_color");
        showC = 0;
        SendMessage("hide_physic");
        showP = 0;
        SendMessage("hide_layer");
        showL = 0;
        SendMessage("hide_setting");
        showSetting = 0;
        showScale = 0;
        showRotate = 0;
        showPoint = 0;
    }

    /// <summary>
    /// Called by the popup and keyboard flows to undo the blur that upload, rename, duplicate,
    /// delete and help turn on.
    /// </summary>
    public void Delete_blur()
    {
        GetComponent<RapidBlurEffect>().enabled = false;
    }

    /// <summary>
    /// Switches to play mode. The selection is cancelled first, so grouped shapes return under
    /// Objects before Save; load_level is then set so that the editor on return takes the
    /// load_obj_physic path.
    /// </summary>
    void playGame()
    {
        cancel_select_object();
        GB.pointMarker.Clear();
        count = 0;
        AddPoint = 0;
        Save();
        GBgame.load_level = true;
        GB.Perehod = "GameEditor";
        SceneManager.LoadScene("game");
    }

    /// <summary>
    /// Leaves to the menu without saving. Static fields are cleared by hand because they survive
    /// scene loads, and SceneUnloaded is subscribed so that DeleteObj destroys the persistent
    /// Objects once this scene unloads.
    /// </summary>
    public void del_level()
    {
        GB.pointMarker.Clear();
        count = 0;
        AddPoint = 0;
        object_sel.Clear();
        GB.LevelName = null;
        GB.Perehod = "GameEditor";
        SceneManager.sceneUnloaded += SceneUnloaded;
        SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// Marks button as the active tool in red after resetting all the others. It reads text_tool
    /// before overwriting it: leaving scale for another button drops the scale frame, and leaving
    /// rotate reselects the shapes so Centr is recomputed around their rotated bounds.
    /// </summary>
    void set_color(Button button)
    {
        reset_color();
        ColorBlock cb = button.colors;
        cb.normalColor = new Color32(255, 0, 0, 255);  // Normal
        cb.highlightedColor = new Color32(255, 0, 0, 255);  // Highlighted
        cb.pressedColor = new Color32(255, 0, 0, 125);   // Pressed
        button.colors = cb;
        if (text_tool.text == "tool:scale" && button.name != "Button_scale")
        {
            AddPoint = 0;
            SendMessage("Remove_ramka_point");
        }
        if (text_tool.text == "tool:rotate")
        {
            sel_all_objects();
        }
        text_tool.text = GB.tool;
    }

    /// <summary>
    /// Resets the normal and pressed colours of every menu button, then calls CancelSelect, which
    /// zeroes all toggle counters.
    /// </summary>
    void reset_color()
    {
        foreach (Button but in MenuButtons)
        {
            ColorBlock cb = but.colors;
            cb.normalColor = new Color32(255, 255, 255, 255);  // Normal
            cb.pressedColor = new Color32(255, 255, 255, 125);   // Pressed
            but.colors = cb;
        }
        CancelSelect();
    }
    
    /// <summary>
    /// First click: set_color reaches CancelSelect, which sets showRotate back to 0, and the second
    /// increment leaves it at 1, so the closing block is skipped and rotate stays on. Next click: 1
    /// becomes 2 and the closing block returns to select. AddPoint is 1 while rotating, which
    /// blocks tap-select and lasso.
    /// </summary>
    void rotate_object()
    {
        showRotate++;
        if (showRotate == 1)
        {
            tool = "rotate";
            GB.tool = "tool:" + tool;
            set_color(b["Button_rotate"]);
            showRotate++;
            AddPoint = 1;
        }
        if (showRotate == 2)
        {
            GB.tool = "tool:select";
            reset_color();
            AddPoint = 0;
            CancelSelect();
        }

    }

    /// <summary>
    /// Uses the same counter trace as rotate_object: set_color zeroes showScale, so it rests at 1
    /// while scaling, and the next click reaches 2 and closes. It also asks for the scale frame on
    /// open and removes it on close.
    /// </summary>
    void scale_object()
    {
        showScale++;
        if (showScale == 1)
        {
            tool = "scale";
            GB.tool = "tool:" + tool;
            set_color(b["Button_scale"]);
            showScale++;
            AddPoint = 1;
            SendMessage("Update_ramka");
        }
        if (showScale == 2)
        {
            GB.tool = "tool:select";
            reset_color();
            AddPoint = 0;
            CancelSelect();
            SendMessage("Remove_ramka_point");
        }
        print("showScale " + showScale);
    }

    /// <summary>
    /// CancelSelect sets showC to 0 before the second increment, so an opening click leaves it at 1
    /// with the colour panel shown; the next click makes it 2 and closes everything.
    /// </summary>
    void color_object()
    {
        showC++;
        if (showC == 1)
        {
            CancelSelect();
            showC++;
            SendMessage("show_color");
        }
        if (showC == 2)
        {
            CancelSelect();
        }
        print(showC);
    }
    
    /// <summary>
    /// Same open and close counter cycle as color_object, for the physics panel.
    /// </summary>
    void physic_object()
    {
        showP++;
        if (showP == 1)
        {
            CancelSelect();
            showP++;
            SendMessage("show_physic");
        }
        if (showP == 2)
        {
            CancelSelect();
        }
    }
    
    /// <summary>
    /// Same open and close counter cycle as color_object, for the layer panel.
    /// </summary>
    void layer_object()
    {
        showL++;
        if (showL == 1)
        {
            CancelSelect();
            showL++;
            SendMessage("show_layer");
        }
        if (showL == 2)
        {
            CancelSelect();
        }
    }
    
    /// <summary>
    /// Flips grid snapping: 1 turns it on, 2 turns it off and wraps to 0, and the button sprite
    /// follows. Update reads GB.Grid_on when it snaps mousePos.
    /// </summary>
    void grid_scene()
    {
        showG++;
        if (showG == 1)
        {
            Image rend_sel = b["Button_grid"].GetComponent<Image>();
            rend_sel.sprite = Resources.Load("Sprites/editor/grid_on", typeof(Sprite)) as Sprite;
            GB.Grid_on = true;
        }
        if (showG == 2)
        {
            Image rend_sel = b["Button_grid"].GetComponent<Image>();
            rend_sel.sprite = Resources.Load("Sprites/editor/grid_off", typeof(Sprite)) as Sprite;
            showG = 0;
            GB.Grid_on = false;
        }
    }

    /// <summary>
    /// Sets locked on every selected shape to 1 and then to 0 on alternate presses. A locked shape
    /// is not parented under Centr, and a double tap will not reopen or finish it.
    /// </summary>
    void lock_object()
    {
        lockObj++;
        if (lockObj == 1)
        {
            Image rend_sel = b["Button_lock"].GetComponent<Image>();
            rend_sel.sprite = Resources.Load("Sprites/editor/lock_close", typeof(Sprite)) as Sprite;
            foreach (RageSpline r in object_sel)
            {
                r.locked = 1;
            }
        }

        if (lockObj == 2)
        {
            Image rend_sel = b["Button_lock"].GetComponent<Image>();
            rend_sel.sprite = Resources.Load("Sprites/editor/lock_open", typeof(Sprite)) as Sprite;
            foreach (RageSpline r in object_sel)
            {
                r.locked = 0;
            }
            lockObj = 0;
        }
    }
    /// <summary>
    /// Syncs the lock sprite to lockObj without changing any shape; sel_all_objects calls it after
    /// copying a shape's locked value.
    /// </summary>
    void load_lock_object()
    {
        if (lockObj == 1)
        {
            Image rend_sel = b["Button_lock"].GetComponent<Image>();
            rend_sel.sprite = Resources.Load("Sprites/editor/lock_close", typeof(Sprite)) as Sprite;
        }
        else
        {
            Image rend_sel = b["Button_lock"].GetComponent<Image>();
            rend_sel.sprite = Resources.Load("Sprites/editor/lock_open", typeof(Sprite)) as Sprite;
        }
    }

    /// <summary>
    /// Syncs the grid sprite and showG to GB.Grid_on, so the next grid_scene press flips from the
    /// right state.
    /// </summary>
    void load_grid()
    {
        
        if (GB.Grid_on)
        {
            Image rend_sel = b["Button_grid"].GetComponent<Image>();
            rend_sel.sprite = Resources.Load("Sprites/editor/grid_on", typeof(Sprite)) as Sprite;
            showG = 1;
        }
        if (!GB.Grid_on)
        {
            Image rend_sel = b["Button_grid"].GetComponent<Image>();
            rend_sel.sprite = Resources.Load("Sprites/editor/grid_off", typeof(Sprite)) as Sprite;
            showG = 0;
        }
    }
    
    /// <summary>
    /// Renders a 320 by 180 JPG thumbnail of the level. The camera draws once into a temporary
    /// RenderTexture, ReadPixels copies from the active RenderTexture, and both are reset to null
    /// so the camera renders to the screen again. The menu canvas is hidden for the capture.
    /// </summary>
    void foto_scene()
    {
        CanvasMenu.SetActive(false);

        int resWidth = 320;
        int resHeight = 180;
        // Size multiplier; with 1 the image is 320 by 180.
        int s = 1;
        int foto_size_w = resWidth * s;
        int foto_size_h = resHeight * s;

        RenderTexture rt = new RenderTexture(foto_size_w, foto_size_h, 24);
        Camera.main.targetTexture = rt;
        Texture2D screenShot = new Texture2D(foto_size_w, foto_size_h, TextureFormat.RGB24, false);
        Camera.main.Render();
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, foto_size_w, foto_size_h), 0, 0);
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        byte[] bytes = screenShot.EncodeToJPG();
        Destroy(rt);
        Destroy(screenShot);
        string filename = Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg";
        File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("Took screenshot to: {0}", filename));
        CanvasMenu.SetActive(true);

    }

    /// <summary>
    /// Makes every Rigidbody2D under Hel and rama static, so those bodies do not move under physics
    /// while the level is being edited.
    /// </summary>
    void PlayerStatic()
    {
        Rigidbody2D[] rs = Hel.GetComponentsInChildren<Rigidbody2D>(true);
        foreach (Rigidbody2D rigid in rs)
        {
            rigid.bodyType = RigidbodyType2D.Static;
        }
        Rigidbody2D[] rs1 = rama.GetComponentsInChildren<Rigidbody2D>(true);
        foreach (Rigidbody2D rigid1 in rs1)
        {
            rigid1.bodyType = RigidbodyType2D.Static;
        }
    }

    /// <summary>
    /// Same open and close counter cycle as color_object, for the settings panel.
    /// </summary>
    public void setting()
    {
        showSetting++;
        if (showSetting == 1)
        {
            CancelSelect();
            showSetting++;
            SendMessage("show_setting");

        }
        if (showSetting == 2)
        {
            CancelSelect();
        }
    }
    
    /// <summary>
    /// The popup arguments go as one object[], because SendMessage carries a single parameter.
    /// </summary>
    public void upload_level()
    {
        object[] args = new object[] { "Are you sure want to upload this level?", "no", string.Empty,"yes" };
        GetComponent<RapidBlurEffect>().enabled = true;
        SendMessage("show_popup", args);
    }
    /// <summary>
    /// Opens the on-screen keyboard with GB.keyboard_tip telling its handler which action to
    /// perform; rename, duplicate and create share this keyboard.
    /// </summary>
    public void rename_level()
    {
        GB.keyboard_tip = "rename level";
        SendMessage("TipKeyboard");
        GetComponent<RapidBlurEffect>().enabled = true;
        KeyboardGroup.SetActive(true);
    }
    public void duplicate_level()
    {
        GB.keyboard_tip = "duplicate level";
        SendMessage("TipKeyboard");
        GetComponent<RapidBlurEffect>().enabled = true;
        KeyboardGroup.SetActive(true);
    }
    public void delete_level()
    {
        object[] args = new object[] { "Are you sure want to remove this level?", "no", string.Empty, "yes" };
        GetComponent<RapidBlurEffect>().enabled = true;
        SendMessage("show_popup", args);
    }
    /// <summary>
    /// Shows the depth without decimals, so 3.6 reads "4", and stores the raw float in GB.Depth.
    /// </summary>
    public void ValueChangeDEPTH()
    {
        text_DEPTH = DEPTH.transform.GetComponentsInChildren<Text>(true);
        text_DEPTH[0].text = DEPTH.value.ToString("#0");
        GB.Depth = DEPTH.value;
    }
    private void st_polygon_button()
    {
        endObject(GB.Rage.gameObject);
    }
    /// <summary>
    /// Finishes the shape being drawn after a 0.1 s delay; st_polygon_button reads GB.Rage only
    /// when it runs.
    /// </summary>
    public void end_polygon_button()
    {
        Invoke("st_polygon_button", 0.1f);
    }

    /// <summary>
    /// Same counter trace as rotate_object. In the add point tool, a tap on a shape open for
    /// editing inserts a spline point without holding Shift.
    /// </summary>
    void add_point()
    {
        showPoint++;
        if (showPoint == 1)
        {
            set_color(b["Button_addpoint"]);
            showPoint++;
            tool = "add point";
            GB.tool = "tool:" + tool;
        }
        if (showPoint == 2)
        {
            GB.tool = "tool:select";
            reset_color();
            CancelSelect();
        }
    }

    public void closed_help()
    {
        GetComponent<RapidBlurEffect>().enabled = false;
        MenuHelpMobile.SetActive(false);
    }

    public void help_menu()
    {
        GetComponent<RapidBlurEffect>().enabled = true;
        MenuHelpMobile.SetActive(true);
    }

    /// <summary>
    /// Runs on scene unload after exit or delete: it clears load_level so the next editor start
    /// builds from the file, destroys the persistent Objects, and unsubscribes itself so it runs
    /// once.
    /// </summary>
    public void DeleteObj()
    {
        GBgame.load_level = false;
        Destroy(GameObject.Find("Objects"));
        SceneManager.sceneUnloaded -= SceneUnloaded;
    }

    public void exit_level()
    {
        GB.pointMarker.Clear();
        count = 0;
        AddPoint = 0;
        object_sel.Clear();
        GB.LevelName = null;
        GB.Perehod = "GameEditor";
        SceneManager.sceneUnloaded += SceneUnloaded;
        SceneManager.LoadScene("menu");
    }

    void SceneUnloaded(Scene scene)
    {
        DeleteObj();
    }

    /// <summary>
    /// Registers the buttons, then either asks for a new level name or loads the named level,
    /// selects the move tool, and shows the help once per install through a flag kept in the
    /// settings file.
    /// </summary>
    void Start()
    {
        point_size = 1f;
        line_size = 0.3f;
        point_line_size = 0.2f;
        // Sorting order restarts at 0 before Load, so loaded shapes are renumbered from 0 in list
        // order.
        GB.Order = 0;
        GB.Grid = 1;
        PlayerStatic();
        
        print("PPPPP " + GB.LevelName);
        foreach (Button obj in MenuButtons)
        {
            b.Add(obj.name, obj);
        }
        ColorButton = b["Button_color"].GetComponent<Image>();
        b["Button_play"].onClick.AddListener(playGame);
        b["Button_rotate"].onClick.AddListener(rotate_object);
        b["Button_move"].onClick.AddListener(move_point);
        b["Button_polygon"].onClick.AddListener(add_polygon);
        b["Button_scale"].onClick.AddListener(scale_object);
        b["Button_color"].onClick.AddListener(color_object);
        b["Button_erase"].onClick.AddListener(remove_obj);
        b["Button_foto"].onClick.AddListener(foto_scene);
        b["Button_box"].onClick.AddListener(add_box);
        b["Button_line"].onClick.AddListener(add_line);
        b["Button_circle"].onClick.AddListener(add_circle);
        b["Button_physic"].onClick.AddListener(physic_object);
        b["Button_layer"].onClick.AddListener(layer_object);
        b["Button_grid"].onClick.AddListener(grid_scene);
        b["Button_lock"].onClick.AddListener(lock_object);
        b["Button_create"].onClick.AddListener(end_polygon_button);
        b["Button_setting"].onClick.AddListener(setting);
        b["Button_rename"].onClick.AddListener(rename_level);
        b["Button_duplicate"].onClick.AddListener(duplicate_level);
        b["Button_delete"].onClick.AddListener(delete_level);
        b["Button_addpoint"].onClick.AddListener(add_point);
        b["Button_help"].onClick.AddListener(help_menu);
        b["Button_upload"].onClick.AddListener(upload_level);
        b["Button_exit"].onClick.AddListener(exit_level);
        // The slider value is ignored here; ValueChangeDEPTH reads DEPTH.value itself.
        DEPTH.onValueChanged.AddListener((float arg0) =>
        {
            ValueChangeDEPTH();
        });
        // No level name means a new level: the keyboard opens for the name, and new shapes default
        // to grey.
        if (GB.LevelName == null)
        {
            GB.keyboard_tip = "create level";
            GetComponent<RapidBlurEffect>().enabled = true;
            KeyboardGroup.SetActive(true);
            ColorButton.color = new Color(0.7f, 0.7f, 0.7f, 1f);
        }
        else
        {
            Load();
        }
        if (tool == "select")
        {
            GB.tool = "tool:select";
            set_color(b["Button_move"]);
        }
        MenuObject.SetActive(false);
        MenuDraw.SetActive(false);
        load_grid();
        text_tool.text = GB.tool;
        var js = File.ReadAllText(Application.persistentDataPath + "/" + "settings");
        JsonUtility.FromJsonOverwrite(js, SettingsJSON);
        // Write-then-show: the flag is saved as 1 before the help opens, so it appears only on the
        // first editor start.
        if (SettingsJSON.help_editor == 0)
        {
            SettingsJSON.help_editor = 1;
            var js1 = JsonUtility.ToJson(SettingsJSON);
            File.WriteAllText(Application.persistentDataPath + "/" + "settings", js1);
            SendMessage("help_menu");
        }
        // Keeps the shape root alive across the load of the "game" scene; DeleteObj destroys it
        // when leaving for the menu.
        DontDestroyOnLoad(Objects);
    }

    public void add_layer()
    {

    }

    public void MenuDraw_false()
    {
        MenuDraw.SetActive(false);
    }

    /// <summary>
    /// Arms the polygon tool with AddPoint and CreateObj at 1. Any shape still open is finished
    /// first; endObject changes it only if its name ends in _edit, and it resets AddPoint only in
    /// select mode, so the polygon tool stays armed.
    /// </summary>
    public void add_polygon()
    {
        Invoke("MenuDraw_false", 0.01f);
        GB.tool = "tool:polygon";
        set_color(b["Button_polygon"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        CreateObj = 1;
        print("dddd");
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
    }

    /// <summary>
    /// Arms the line tool. Drag events then reach beganLine and update_line_add, and finger up
    /// finishes the shape.
    /// </summary>
    public void add_line()
    {
        GB.tool = "tool:line";
        set_color(b["Button_line"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
    }

    /// <summary>
    /// Arms the box tool. Drag events then reach beganBox and update_box, and finger up finishes
    /// the shape.
    /// </summary>
    public void add_box()
    {
        GB.tool = "tool:box";
        set_color(b["Button_box"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
    }

    /// <summary>
    /// Arms the circle tool. Drag events then reach beganCircle and update_circle, and finger up
    /// finishes the shape.
    /// </summary>
    public void add_circle()
    {
        GB.tool = "tool:circle";
        set_color(b["Button_circle"]);
        GB.pointMarker.Clear();
        AddPoint = 1;
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
    }

    /// <summary>
    /// Back to select. Because GB.tool is select when endObject runs, it also clears AddPoint and
    /// CreateObj, which re-enables tap-select and lasso.
    /// </summary>
    public void move_point()
    {
        tool = "select";
        GB.tool = "tool:" + tool;
        set_color(b["Button_move"]);
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
    }

    /// <summary>
    /// Subscribes to Lean's static events; the matching removal in OnDisable stops a disabled or
    /// destroyed editor from still receiving touches.
    /// </summary>
    protected virtual void OnEnable()
    {
        Lean.LeanTouch.OnFingerDown += OnFingerDown;
        Lean.LeanTouch.OnFingerUp += OnFingerUp;
        Lean.LeanTouch.OnFingerTap += OnFingerTap;

        Lean.LeanTouch.OnFingerDrag += OnFingerDrag;
    }
    protected virtual void OnDisable()
    {
        Lean.LeanTouch.OnFingerDown -= OnFingerDown;
        Lean.LeanTouch.OnFingerUp -= OnFingerUp;
        Lean.LeanTouch.OnFingerTap -= OnFingerTap;

        Lean.LeanTouch.OnFingerDrag -= OnFingerDrag;
    }

    /// <summary>
    /// Anchor of the current box, circle or line drag, taken on the GB.Depth plane.
    /// </summary>
    Vector3 start_mousePos;

    /// <summary>
    /// Runs 0.1 s after a drag starts, through Invoke. The first pass (count 0) creates a b_edit
    /// shape with two points, and the count 1 pass inserts points at indices 1 and 2, giving four
    /// corners that update_box then places. For an anchor at (0,0) and a pointer at (2,1), the
    /// corners become (0,0), (2,0), (2,1), (0,1).
    /// </summary>
    public void beganBox()
    {
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth);
        if (Lean.LeanTouch.Fingers.Count == 1)
        {
            print("BEGAN" + count);
            Draw = 1;
            CreateObj = 0;
            if (count == 0)
            {
                boxColliderObj = new GameObject();
                boxColliderObj.name = "b_edit";
                boxColliderObj.transform.position = new Vector3(0f, 0f, GB.Depth);
                // GB.Rage now points at the new shape; later drag updates and endObject work on it
                // through GB.Rage.
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.SetFillColor1(ColorButton.color);
                GB.Rage.SetFill(RageSpline.Fill.Solid);
                GB.Rage.SetPoint(0, start_mousePos);
                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, GB.Depth));
                GB.Rage.VertexDensity = 1;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0f);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0.0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                GB.Rage.LockPhysicsToAppearence = true;
                GB.Rage.RefreshMeshInEditor(true, true);
                SendMessage("StartObj", 1);
                Renderer rend = GB.Rage.GetComponent<Renderer>();
                rend.sortingLayerName = "z 0";
                // Each new shape takes the next GB.Order, so later shapes draw above earlier ones.
                rend.sortingOrder = GB.Order;
                // Default physics values: mass 0, friction 10, bounce 0. Save stores them as m, f
                // and b.
                GB.Rage.mass = 0;
                GB.Rage.friction = 10;
                GB.Rage.bounce = 0;
                GB.Order++;
                print(" ADD " + GB.Rage.gameObject.transform.position.z);
                count++;
            }
            if (count == 1)
            {
                print("add 1" + count);
                SendMessage("addPoint");
                print("add 2" + count);
                GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                SendMessage("addPoint");
                // count becomes 2 here; OnFingerUp resets it to 0 after add_obj.
                count++;
                print("add 3" + count);
                GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                SendMessage("addPoint");
                draw_line = true;
                update_box();
                select_object(boxColliderObj);
                // The outline LineRenderer was added by select_object through sel_all_objects; its
                // width follows the camera scale like the markers.
                LineRenderer line = GB.Rage.gameObject.GetComponent<LineRenderer>();
                line.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                line.startWidth = line_size * MainCamera.transform.localScale.x;
                line.endWidth = line_size * MainCamera.transform.localScale.x;
                line.numCapVertices = 10;
                line.sortingLayerName = "select";
            }
        }
    }
    
    /// <summary>
    /// Builds a four-point closed spline whose control handles round it into an ellipse. For an
    /// anchor at (0,0) and a pointer at (4,2): w_gr=2, h_gr=1, h_w_gr=1, h_h_gr=0.5; the points are
    /// (0,0), (2,1), (4,0), (2,-1), with in-handles at (0,-0.5), (1,1), (4,0.5), (3,-1).
    /// </summary>
    public void beganCircle()
    {
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth);
        if (Lean.LeanTouch.Fingers.Count == 1)
        {
            print("BEGAN" + count);
            Draw = 1;
            CreateObj = 0;
            // On this first call mousePos still equals the anchor, so all four offsets are 0;
            // update_circle spreads the shape once the pointer moves.
            float w_gr = (mousePos.x - start_mousePos.x) * 0.5f;
            float h_gr = (mousePos.y - start_mousePos.y) * 0.5f;
            float h_w_gr = (mousePos.x - start_mousePos.x) * 0.25f;
            float h_h_gr = (mousePos.y - start_mousePos.y) * 0.25f;
            if (count == 0)
            {
                boxColliderObj = new GameObject();
                boxColliderObj.name = "c_edit";
                boxColliderObj.transform.position = new Vector3(0f, 0f, GB.Depth);
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.SetFillColor1(ColorButton.color);
                GB.Rage.SetFill(RageSpline.Fill.Solid);
                GB.Rage.SetPoint(0, new Vector3(start_mousePos.x, start_mousePos.y, GB.Depth));
                GB.Rage.SetInControlPositionWorldSpace(0, new Vector3(start_mousePos.x, start_mousePos.y-h_h_gr, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetPoint(1, new Vector3(mousePos.x - w_gr, start_mousePos.y + h_gr, GB.Depth));
                GB.Rage.SetInControlPositionWorldSpace(1, new Vector3(mousePos.x - w_gr - h_w_gr, start_mousePos.y + h_gr, GB.Rage.gameObject.transform.position.z));
                GB.Rage.VertexDensity = 10;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0f);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0.0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                GB.Rage.LockPhysicsToAppearence = true;
                SendMessage("StartObj", 1);
                Renderer rend = GB.Rage.GetComponent<Renderer>();
                rend.sortingLayerName = "z 0";
                rend.sortingOrder = GB.Order;
                GB.Rage.mass = 0;
                GB.Rage.friction = 10;
                GB.Rage.bounce = 0;
                GB.Order++;
                print(" ADD " + GB.Rage.gameObject.transform.position.z);
                count++;
            }
            if (count == 1)
            {
                print("add 1" + count);
                SendMessage("addPoint");
                print("add 2" + count);
                GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x, start_mousePos.y + h_h_gr, GB.Rage.gameObject.transform.position.z));
                SendMessage("addPoint");
                count++;
                print("add 3" + count);
                GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x - w_gr + h_w_gr, start_mousePos.y - h_gr, GB.Rage.gameObject.transform.position.z));
                SendMessage("addPoint");
                GB.Rage.RefreshMeshInEditor(true, true);
                draw_line = true;
                select_object(boxColliderObj);
                LineRenderer line = GB.Rage.gameObject.GetComponent<LineRenderer>();
                line.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                line.startWidth = line_size * MainCamera.transform.localScale.x;
                line.endWidth = line_size * MainCamera.transform.localScale.x;
                line.sortingLayerName = "select";
            }
            update_circle();
        }
    }
    
    /// <summary>
    /// Creates the l_edit shape as four points; update_line_add then lays them out as a thin
    /// rectangle from the anchor to the pointer.
    /// </summary>
    public void beganLine()
    {
        start_mousePos = new Vector3(mousePos.x, mousePos.y, GB.Depth);
        if (Lean.LeanTouch.Fingers.Count == 1)
        {
            print("BEGAN" + count);
            Draw = 1;
            CreateObj = 0;

            if (count == 0)
            {
                boxColliderObj = new GameObject();
                boxColliderObj.name = "l_edit";
                boxColliderObj.transform.position = new Vector3(0f, 0f, GB.Depth);
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.SetFillColor1(ColorButton.color);
                GB.Rage.SetFill(RageSpline.Fill.Solid);
                GB.Rage.SetPoint(0, new Vector3(0, 0, 0));
                GB.Rage.SetPoint(1, new Vector3(start_mousePos.x + 2, start_mousePos.y, GB.Depth));
                GB.Rage.VertexDensity = 10;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0f);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0.0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                GB.Rage.LockPhysicsToAppearence = true;
                GB.Rage.RefreshMeshInEditor(true, true);
                SendMessage("StartObj", 1);
                Renderer rend = GB.Rage.GetComponent<Renderer>();
                rend.sortingLayerName = "z 0";
                rend.sortingOrder = GB.Order;
                GB.Rage.mass = 0;
                GB.Rage.friction = 10;
                GB.Rage.bounce = 0;
                GB.Order++;
                print(" ADD " + GB.Rage.gameObject.transform.position.z);
                count++;
            }
            if (count == 1)
            {
                print("add 1" + count);
                SendMessage("addPoint");
                print("add 2" + count);
                GB.Rage.AddPoint(count, new Vector3(start_mousePos.x + 2, start_mousePos.y-1, GB.Depth));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(start_mousePos.x + 2, start_mousePos.y-1, GB.Depth));
                SendMessage("addPoint");
                count++;
                print("add 3" + count);
                GB.Rage.AddPoint(count, start_mousePos);
                GB.Rage.SetInControlPositionWorldSpace(count, start_mousePos);
                SendMessage("addPoint");
                draw_line = true;
                update_line_add();
                select_object(boxColliderObj);
                LineRenderer line = GB.Rage.gameObject.GetComponent<LineRenderer>();
                line.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                line.startWidth = line_size * MainCamera.transform.localScale.x;
                line.endWidth = line_size * MainCamera.transform.localScale.x;
                line.sortingLayerName = "select";
                line.numCapVertices = 10;
            }
        }
    }

    /// <summary>
    /// Clears the double-tap counter; OnFingerTap schedules this 0.3 s after each tap, so two taps
    /// must land within 0.3 s of the first to count.
    /// </summary>
    void reset_tap()
    {
        tap_obj = 0;
    }

    /// <summary>
    /// Refreshes the outline of every selected shape.
    /// </summary>
    void update_line_mes()
    {
        foreach (RageSpline obj in object_sel)
        {
            LineRenderer line = obj.gameObject.GetComponent<LineRenderer>();
            update_line(line);
        }
    }

    /// <summary>
    /// Copies the shape's PolygonCollider2D points into its outline; the positions are local
    /// because sel_all_objects sets useWorldSpace to false. While a polygon is still being built,
    /// the outline instead samples the spline and leaves out the closing segment.
    /// </summary>
    void update_line(LineRenderer lineadd)
    {
        PolygonCollider2D pcol_m = lineadd.gameObject.GetComponent<PolygonCollider2D>();
        RageSpline RageSpline_line = lineadd.gameObject.GetComponent<RageSpline>();
        int step = 0;
        if (pcol_m)
        {
            lineadd.positionCount = pcol_m.points.Length;
            foreach (Vector2 p in pcol_m.points)
            {
                lineadd.SetPosition(step, new Vector3(p.x, p.y, 0));
                step++;
            }
        }
        if (CreateObj == 1 && count > 1)
        {
            // With 4 points and 40 vertices, this asks for 40 - floor(40/4) = 30 samples from 0 to
            // 1 - 1/4 = 0.75 along the spline, so the segment from the last point back to the
            // first is not drawn.
            RageSpline.RageVertex[] rv_line = RageSpline_line.GetSplits(RageSpline_line.GetVertexCount() - Mathf.FloorToInt(RageSpline_line.GetVertexCount() * 1f / RageSpline_line.GetPointCount()), 0.0f, 1f - 1f / (RageSpline_line.GetPointCount()));
            lineadd.positionCount = rv_line.Length;
            if (pcol_m)
            {
                for (int i = 0; i < rv_line.Length; i++)
                {
                    lineadd.SetPosition(i, new Vector3(rv_line[i].position.x, rv_line[i].position.y, 0));
                }
            }
        }
    }
    
    /// <summary>
    /// Draws a five-point rectangle, its last point equal to its first to close the loop, around
    /// the bounds of the mesh.
    /// </summary>
    void update_line_old(LineRenderer lineadd)
    {
        Mesh boxColliderMesh = lineadd.gameObject.GetComponent<MeshFilter>().mesh;

        lineadd.SetPosition(0, new Vector3(boxColliderMesh.bounds.min.x, boxColliderMesh.bounds.max.y, 0.0f));
        lineadd.SetPosition(1, new Vector3(boxColliderMesh.bounds.max.x, boxColliderMesh.bounds.max.y, 0.0f));
        lineadd.SetPosition(2, new Vector3(boxColliderMesh.bounds.max.x, boxColliderMesh.bounds.min.y, 0.0f));
        lineadd.SetPosition(3, new Vector3(boxColliderMesh.bounds.min.x, boxColliderMesh.bounds.min.y, 0.0f));
        lineadd.SetPosition(4, new Vector3(boxColliderMesh.bounds.min.x, boxColliderMesh.bounds.max.y, 0.0f));

        lineadd.widthMultiplier = line_size * MainCamera.transform.localScale.x;
        lineadd.startWidth = line_size * MainCamera.transform.localScale.x;
        lineadd.endWidth = line_size * MainCamera.transform.localScale.x;
    }

    /// <summary>
    /// Recomputes the group pivot and attaches the selection to it. Centr moves to the centre of
    /// the union of the selected renderer bounds, with z from their average centre, and then each
    /// unlocked shape is parented under Centr. Shapes without an outline get one here, in grey if
    /// locked.
    /// </summary>
    void sel_all_objects()
    {
        isSelecting = true;
        MenuObject.SetActive(true);

        foreach (RageSpline obj in object_sel)
        {
            Renderer rend = obj.GetComponent<Renderer>();
            obj.gameObject.transform.parent = Objects.transform;
            obj.transform.SetSiblingIndex(rend.sortingOrder);
            // Sums the centres so the z average can be taken below; x and y are replaced by the
            // union-box centre.
            groupVectors += rend.bounds.center;
        }

        float newxMin = 0f;
        float newxMax = 0f;
        float newyMin = 0f;
        float newyMax = 0f;

        List<float> bounds_all_xMin = new List<float>();
        List<float> bounds_all_xMax = new List<float>();
        List<float> bounds_all_yMin = new List<float>();
        List<float> bounds_all_yMax = new List<float>();
        foreach (RageSpline obj in object_sel)  // find bounds
        {
            Renderer rend = obj.GetComponent<Renderer>();
            bounds_all_xMin.Add(rend.bounds.min.x);
            bounds_all_xMax.Add(rend.bounds.max.x);
            bounds_all_yMin.Add(rend.bounds.min.y);
            bounds_all_yMax.Add(rend.bounds.max.y);
        }
        // An empty selection stops here, after the object menu is shown and isSelecting is set.
        if (bounds_all_xMin.Count == 0)
        {
            return;
        }

        // Sorting gives the smallest minimum at index 0 and the largest maximum at the end. For
        // shapes spanning x from 0 to 2 and from 3 to 5, the union runs from 0 to 5, and its
        // centre x is 2.5.
        bounds_all_xMin.Sort();
        bounds_all_xMax.Sort();
        bounds_all_yMin.Sort();
        bounds_all_yMax.Sort();

        newxMin = bounds_all_xMin[0];
        newxMax = bounds_all_xMax[bounds_all_xMax.Count - 1];
        newyMin = bounds_all_yMin[0];
        newyMax = bounds_all_yMax[bounds_all_yMax.Count - 1];

        float width = newxMax - newxMin;
        float height = newyMax - newyMin;

        float newAveWidth = width * 0.5f;
        float newAveHeight = height * 0.5f;
        float newCenterx = newxMax - newAveWidth;
        float newCentery = newyMax - newAveHeight;
        if (object_sel.Count != 0)
        {
            Vector3 centrPos = groupVectors / object_sel.Count;
            centrPos.x = newCenterx;
            centrPos.y = newCentery;

            // Drag.reset is cleared only when Centr would not move.
            if (Centr.transform.position == centrPos)
            {
                Drag.reset = false;
            }
            Centr.transform.position = centrPos;
        }
        groupVectors = new Vector3(0f, 0f, 0f);
        foreach (RageSpline obj in object_sel)  // set parent "Centr"
        {
            // Locked shapes stay under Objects, so moving, rotating or scaling Centr leaves them
            // in place.
            if (obj.locked == 0)
            {
                obj.gameObject.transform.parent = Centr.transform;
            }
            

            // The colour, physics and lock UI take their values from each shape in turn, so the
            // shape processed last decides what the panels show.
            ColorButton.color = obj.fillColor1;
            SendMessage("LoadChangeColor");
            SendMessage("LoadChangePhysic");
            lockObj = obj.locked;
            load_lock_object();

            if (!obj.gameObject.GetComponent<LineRenderer>())
            {
                LineRenderer lineadd = obj.gameObject.AddComponent<LineRenderer>();

                lineadd.material = new Material(Shader.Find("Sprites/Default"));
                lineadd.useWorldSpace = false;
                lineadd.startColor = Color.white;
                lineadd.endColor = Color.white;
                if (obj.locked == 1)
                {
                    lineadd.startColor = new Color(0.7f, 0.7f, 0.7f);
                    lineadd.endColor = new Color(0.7f, 0.7f, 0.7f);
                }
                lineadd.startWidth = 0.3f;
                lineadd.endWidth = 0.3f;
                lineadd.numCapVertices = 10;
                // This count is a first value; update_line sets the count again from the collider
                // or the spline.
                lineadd.positionCount = obj.vertexCount + 1;
                update_line(lineadd);
                lineadd.sortingLayerName = "select";
            }
        }

    }

    /// <summary>
    /// Ends the selection: every shape goes back under Objects in sorting order, its outline is
    /// destroyed, and Centr's scale is reset. Reparenting keeps world transforms, so shapes scaled
    /// by the group keep their size after Centr goes back to 1.
    /// </summary>
    void cancel_select_object()
    {
        isSelecting = false;
        foreach (RageSpline obj in object_sel)  // set parent "Objects"
        {
            Renderer rend = obj.GetComponent<Renderer>();
            obj.gameObject.transform.parent = Objects.transform;
            obj.transform.SetSiblingIndex(rend.sortingOrder);
            Destroy(obj.gameObject.GetComponent<LineRenderer>());
        }
        Centr.transform.localScale = new Vector3(1f, 1f, 1f);
        object_sel.Clear();
        CancelSelect();
        MenuObject.SetActive(false);
        SendMessage("OrderReset");
    }

    /// <summary>
    /// Detaches the selection, resets Centr's scale, and runs sel_all_objects again, so the pivot
    /// is recomputed around the current bounds before the shapes are reattached.
    /// </summary>
    void reset_centr()
    {
        foreach (RageSpline obj in object_sel)  // set parent "Objects"
        {
            Renderer rend = obj.GetComponent<Renderer>();
            obj.gameObject.transform.parent = Objects.transform;
            obj.transform.SetSiblingIndex(rend.sortingOrder);
        }
        Centr.transform.localScale = new Vector3(1f, 1f, 1f);
        sel_all_objects();
        print("RESET CENTR");
    }

    /// <summary>
    /// Only finished shapes (tag "drag") or shapes open for editing ("Untagged") are selectable,
    /// and only while draw_line is set. Without Left Shift the selection is replaced, and the
    /// tapped shape keeps its outline if it was already selected; with Left Shift the shape is
    /// added.
    /// </summary>
    void select_object(GameObject hitray)
    {
        if (hitray.tag == "drag" || hitray.tag == "Untagged")
        {
            if (draw_line)
            {
                RageSpline obj = hitray.GetComponent<RageSpline>();
                isSelecting = true;
                if (!Input.GetKey(KeyCode.LeftShift))
                {
                    foreach (RageSpline objj in object_sel)  // set parent "Objects"
                    {
                        Renderer rend = objj.GetComponent<Renderer>();
                        objj.gameObject.transform.parent = Objects.transform;
                        objj.transform.SetSiblingIndex(rend.sortingOrder);
                        if (obj != objj)
                        {
                            Destroy(objj.gameObject.GetComponent<LineRenderer>());
                        }
                    }
                    Centr.transform.localScale = new Vector3(1f, 1f, 1f);
                    object_sel.Clear();
                }
                CancelSelect();
                object_sel.Add(obj);
                sel_all_objects();

                LineRenderer lineadd = obj.gameObject.GetComponent<LineRenderer>();
                update_line(lineadd);
            }
        }
    }

    /// <summary>
    /// Picks one hit from a ray pass. A RageSpline replaces the current pick when its z is not
    /// greater and its sortingOrder is higher; any collider whose name contains Point or Handle
    /// wins outright and stops the ranking. If no marker was hit, a second pass takes any hit with
    /// a strictly smaller z. For A (z 0, order 3) and B (z 0, order 5), B wins, and a hit C at z -1
    /// then replaces it.
    /// </summary>
    RaycastHit2D GetObjectTap(RaycastHit2D[] hits)
    {
        RaycastHit2D select_hit = hits[0];
        int sort_prev = 0;
        float z_prev = 999f;
        foreach (RaycastHit2D h in hits)
        {
            if (!end_find)
            {
                RageSpline rs = h.collider.GetComponent<RageSpline>();
                if (rs != null)
                {
                    Renderer rend = rs.GetComponent<Renderer>();
                    if (h.collider.transform.position.z <= z_prev)
                    {
                        if (rend.sortingOrder > sort_prev)
                        {
                            sort_prev = rend.sortingOrder;
                            select_hit = h;
                            z_prev = h.collider.transform.position.z;
                        }
                    }
                }
            }
            if (h.collider.name.Contains("Point") || h.collider.name.Contains("Handle"))
            {
                select_hit = h;
                end_find = true;
            }
        }
        foreach (RaycastHit2D h in hits)
        {
            if (!end_find)
            {
                if (h.collider.transform.position.z < z_prev)
                {
                    z_prev = h.collider.transform.position.z;
                    select_hit = h;
                }
            }
        }
        // Cleared so the next call starts ranking fresh.
        end_find = false;

        return select_hit;
    }
    
    /// <summary>
    /// Turns a shape open for editing into a finished one by mapping its *_edit name to the letter
    /// add_obj stores (p, b, c, l). Other names are left alone. AddPoint and CreateObj are reset
    /// only in select mode, so a drawing tool stays armed for the next shape.
    /// </summary>
    public void endObject(GameObject selobject)
    {
        if (selobject.name == "p_edit")
        {
            add_obj("p");
        }
        if (selobject.name == "b_edit")
        {
            add_obj("b");
        }
        if (selobject.name == "c_edit")
        {
            add_obj("c");
        }
        if (selobject.name == "l_edit")
        {
            add_obj("l");
        }
        draw_line = true;
        if (GB.tool == "tool:select")
        {
            AddPoint = 0; CreateObj = 0;
        }
        MenuDraw.SetActive(false);
        print("END EDIT");
    }
    /// <summary>
    /// Double-tap counter, reset 0.3 s after each tap by reset_tap.
    /// </summary>
    int tap_obj;
    /// <summary>
    /// Set by GetObjectTap once a marker hit has been found; cleared before it returns.
    /// </summary>
    bool end_find;
    /// <summary>
    /// Instance ID of the shape that got the first tap; a second tap on the same ID reopens it for
    /// editing.
    /// </summary>
    int obj_id;

    /// <summary>
    /// Handles a tap in four stages. A double tap on a shape open for editing finishes it. A tap on
    /// a finished shape in select mode selects it, and a double tap reopens it for editing. A tap
    /// on an open shape with Shift, or in the add point tool, inserts a spline point, and a polygon
    /// tap adds the next point. A tap on empty space in select mode clears the selection.
    /// </summary>
    public void OnFingerTap(Lean.LeanFinger finger)
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
        RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray);
        if (hits != null && hits.Length > 0)
        {
            hit = GetObjectTap(hits);
        }
        if (hit.collider != null && !finger.IsOverGui && fingersCount == 0)
        {
            if(GB.tool == "tool:select" || GB.tool == "tool:polygon" || GB.tool == "tool:box" || GB.tool == "tool:line")
            {
                if (hit.collider.name == "p_edit" || hit.collider.name == "b_edit" || hit.collider.name == "c_edit" || hit.collider.name == "l_edit")
                {
                    tap_obj++;
                    Invoke("reset_tap", 0.3f);
                    RageSpline obj = hit.collider.GetComponent<RageSpline>();
                    // Locked shapes ignore the double tap; the tap must also be off the GUI.
                    if ((!finger.IsOverGui) && tap_obj == 2 && obj.locked == 0)
                    {
                        endObject(hit.collider.gameObject);
                    }
                }
                else
                {
                    if (AddPoint == 0)
                    {
                        if (hit.collider.name == "p" || hit.collider.name == "b" || hit.collider.name == "l" || hit.collider.name == "c")
                        {
                            if (GB.tool == "tool:select")
                            {
                                RageSpline obj = hit.collider.GetComponent<RageSpline>();
                                draw_line = true;
                                select_object(hit.collider.gameObject);

                                // The first tap of a pair records which shape was hit; a tap on a
                                // different shape sets obj_id to 0, so the pair does not count.
                                if (tap_obj == 0)
                                {
                                    obj_id = hit.collider.GetInstanceID();
                                }
                                if (obj_id == hit.collider.GetInstanceID())
                                {
                                    tap_obj++;
                                }
                                else
                                {
                                    obj_id = 0;
                                }
                                Invoke("reset_tap", 0.3f);

                                if ((!finger.IsOverGui) && tap_obj == 2 && obj_id == hit.collider.GetInstanceID() && obj.locked == 0)
                                {
                                    obj_id = 0;
                                    boxColliderObj = hit.collider.gameObject;
                                    // AddPoint goes to 1 before edit_obj, which blocks tap-select
                                    // and lasso while the shape is open.
                                    AddPoint = 1;
                                    if (hit.collider.name == "p")
                                    {
                                        edit_obj("p_edit");
                                    }
                                    if (hit.collider.name == "b")
                                    {
                                        edit_obj("b_edit");
                                    }
                                    if (hit.collider.name == "c")
                                    {
                                        edit_obj("c_edit");
                                    }
                                    if (hit.collider.name == "l")
                                    {
                                        edit_obj("l_edit");
                                    }

                                }

                            }
                        }
                    }
                }
            }
        }
        if (!finger.IsOverGui && (GB.tool == "tool:polygon" || GB.tool == "tool:select" || GB.tool == "tool:add point"))
        {
            if (AddPoint == 1 && CreateObj == 0 && hit.collider != null && hit.collider.name.Contains("edit") && (Input.GetKey(KeyCode.LeftShift) || GB.tool == "tool:add point"))
            {
                // Add the point to the original path
                Vector3 mousePos = new Vector3(0.0f, 0.0f, 0.0f);
                // Uses its own pointer projection on the z = 0 plane; the local mousePos hides the
                // static one, so no grid snapping applies.
                Plane plane = new Plane(Vector3.forward, Vector3.zero);
                Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                float hd = 0f;
                if (plane.Raycast(inputRay, out hd))
                {
                    mousePos = inputRay.GetPoint(hd);
                }
                // Converts to the shape's local space, as GetNearestSplinePosition compares
                // against the spline's own points.
                Vector3 newPoints = GB.Rage.transform.InverseTransformPoint(mousePos);
                newPoints.z = GB.Rage.transform.position.z;
                // This example is using 1000 sample segments but it's still reasonably fast as it only runs once
                float nearestPosition = GB.Rage.GetNearestSplinePosition(newPoints, 1000);
                GB.Rage.AddPoint(nearestPosition);
                GB.Rage.RefreshMeshInEditor(true, true);
                update_line_mes();
                // Destroys every marker tagged "point", then sends StartObj with 2, the same
                // message edit_obj sends when editing begins.
                GameObject[] pp = GameObject.FindGameObjectsWithTag("point");
                foreach (GameObject p in pp)
                {
                    Destroy(p);
                }
                SendMessage("StartObj", 2);
                print("KKKKKKKKKKKKK");
            }
        }
        if (!finger.IsOverGui && (GB.tool == "tool:polygon" || GB.tool == "tool:select"))
        {
            if (AddPoint == 1 && CreateObj == 1)
            {
                int add = 1;
                if (hit.collider != null)
                {
                    // A tap on a point or handle marker does not add a point, so markers can be
                    // grabbed without adding points.
                    if (hit.collider.name.Contains("Point") || hit.collider.name.Contains("Handle"))
                    {
                        add = 0;
                    }
                }
                if (add == 1)
                {
                    draw_line = true;
                    CreatePolygon();
                    // Hides the in and out handles of the point just placed and lowers its
                    // marker's vertex density; GameObject.Find looks them up by the names
                    // "HandleIn n", "HandleOut n" and "Point n".
                    GameObject.Find("HandleIn " + count).GetComponent<RageSpline>().Visible = false;
                    GameObject.Find("HandleOut " + count).GetComponent<RageSpline>().Visible = false;
                    GameObject.Find("Point " + count).GetComponent<RageSpline>().VertexDensity = 1;
                    GameObject.Find("Point " + count).GetComponent<RageSpline>().RefreshMesh();
                    print("TAPP" + count);
                    update_polygon();
                    // Draw is 0 and count moves on, so the next tap or drag adds the following
                    // point.
                    Draw = 0;
                    count++;
                }
            }
        }
        // Empty space in plain select mode drops the whole selection.
        if (!finger.IsOverGui && hit.collider == null && GB.tool == "tool:select" && AddPoint == 0)
        {
            isSelecting = false;
            cancel_select_object();
        }
    }

    /// <summary>
    /// Moves the out-control of point count to the pointer, so a drag right after a point is placed
    /// pulls that point's curve handle, and scales the point's marker to the camera. With two
    /// points, it also draws a three-position outline between them.
    /// </summary>
    public void update_polygon()
    {
        if (count == 0)
        {
            GB.Rage.SetOutControlPositionWorldSpace(0, new Vector3(mousePos.x, mousePos.y, GB.Depth));
            GameObject.Find("Point " + count).transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1f);
        }
        if (count == 1)
        {
            GB.Rage.SetOutControlPositionWorldSpace(1, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
            GameObject.Find("Point " + count).transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1f);
            LineRenderer line = GB.Rage.gameObject.GetComponent<LineRenderer>();
            line.SetPosition(0, GB.Rage.spline.points[0].point);
            line.SetPosition(1, GB.Rage.spline.points[1].point);
            line.SetPosition(2, GB.Rage.spline.points[1].point);
            line.widthMultiplier = line_size * MainCamera.transform.localScale.x;
            line.startWidth = line_size * MainCamera.transform.localScale.x;
            line.endWidth = line_size * MainCamera.transform.localScale.x;
        }
        if (count > 1)
        {
            GB.Rage.SetOutControlPositionWorldSpace(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
            GameObject.Find("Point " + count).transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1f);
            print(GB.Rage.name + "gggggg " + GB.Rage.GetPositionWorldSpace(count));
        }

        SendMessage("refreshEdit", GameObject.Find("Point " + count).transform);
    }

    /// <summary>
    /// Skips while the pointer shares an x or a y with the anchor, so the box is never flat;
    /// otherwise the four corners take the anchor and the pointer as opposite corners.
    /// </summary>
    public void update_box()
    {
        if (mousePos.x != start_mousePos.x && mousePos.y != start_mousePos.y)
        {
            GB.Rage.SetPoint(0, start_mousePos);
            GB.Rage.SetPoint(1, new Vector3(mousePos.x, start_mousePos.y, GB.Depth));
            GB.Rage.SetPoint(2, new Vector3(mousePos.x, mousePos.y, GB.Depth));
            GB.Rage.SetPoint(3, new Vector3(start_mousePos.x, mousePos.y, GB.Depth));

            SendMessage("refreshEdit", GameObject.Find("Point " + 0).transform);
            SendMessage("refreshEdit", GameObject.Find("Point " + 1).transform);
            SendMessage("refreshEdit", GameObject.Find("Point " + 2).transform);
            SendMessage("refreshEdit", GameObject.Find("Point " + 3).transform);
        } 
    }

    /// <summary>
    /// Same flat-case guard as update_box. See beganCircle for a traced example of the four points
    /// and handles.
    /// </summary>
    public void update_circle()
    {
        if (mousePos.x != start_mousePos.x && mousePos.y != start_mousePos.y)
        {
            float w_gr = (mousePos.x - start_mousePos.x) * 0.5f;
            float h_gr = (mousePos.y - start_mousePos.y) * 0.5f;

            float h_w_gr = (mousePos.x - start_mousePos.x)*0.25f;
            float h_h_gr = (mousePos.y - start_mousePos.y) * 0.25f;

            GB.Rage.SetPoint(0, new Vector3(start_mousePos.x, start_mousePos.y, GB.Depth));
            GB.Rage.SetInControlPositionWorldSpace(0, new Vector3(start_mousePos.x, start_mousePos.y - h_h_gr, GB.Rage.gameObject.transform.position.z));

            GB.Rage.SetPoint(1, new Vector3(mousePos.x - w_gr, start_mousePos.y + h_gr, GB.Depth));
            GB.Rage.SetInControlPositionWorldSpace(1, new Vector3(mousePos.x - w_gr - h_w_gr, start_mousePos.y + h_gr, GB.Rage.gameObject.transform.position.z));

            GB.Rage.SetPoint(2, new Vector3(mousePos.x, start_mousePos.y, GB.Depth));
            GB.Rage.SetInControlPositionWorldSpace(2, new Vector3(mousePos.x, start_mousePos.y + h_h_gr, GB.Rage.gameObject.transform.position.z));

            GB.Rage.SetPoint(3, new Vector3(mousePos.x - w_gr, start_mousePos.y - h_gr, GB.Depth));
            GB.Rage.SetInControlPositionWorldSpace(3, new Vector3(mousePos.x - w_gr + h_w_gr, start_mousePos.y - h_gr, GB.Rage.gameObject.transform.position.z));

            SendMessage("refreshEdit", GameObject.Find("Point " + 0).transform);
            SendMessage("refreshEdit", GameObject.Find("Point " + 1).transform);
            SendMessage("refreshEdit", GameObject.Find("Point " + 2).transform);
            SendMessage("refreshEdit", GameObject.Find("Point " + 3).transform);
            print("start_mousePos" + (w_gr));
        }
    }

    /// <summary>
    /// Lays out a bar 0.5 units wide from the anchor to the pointer. scale = -2 × distance and
    /// (newx, newy) = half the unit direction, so newx × scale steps back one full length and newy
    /// × 0.5 offsets sideways. For an anchor at (0,0) and a pointer at (2,0), the points are
    /// (0,-0.25), (0,0.25), (2,0.25), (2,-0.25).
    /// </summary>
    public void update_line_add()
    {
        float scale = -Vector3.Distance(mousePos, start_mousePos) * 2;
        Vector3 dir = mousePos - start_mousePos;
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;

        double degrees = angle * Math.PI / 180;
        float newx = (float)Math.Cos(degrees) * 0.5f;
        float newy = (float)Math.Sin(degrees) * 0.5f;

        float ox = (mousePos.x) + (newy * 0.5f) + (newx * scale);
        float oy = (mousePos.y) - (newx * 0.5f) + (newy * scale);
        // Point 0 is placed by moving its marker object, named "Point 0", and refreshEdit is sent
        // with that transform; points 1 to 3 are set on the spline directly.
        GameObject.Find("Point " + 0).transform.position = new Vector3(ox, oy, GB.Depth);

        ox = (mousePos.x) - (newy * 0.5f) + (newx * scale);
        oy = (mousePos.y) + (newx * 0.5f) + (newy * scale);
        GB.Rage.SetPoint(1, new Vector3(ox, oy, GB.Depth));

        ox = (start_mousePos.x) - (newy * 0.5f) - (newx * scale);
        oy = (start_mousePos.y) + (newx * 0.5f) - (newy * scale);
        GB.Rage.SetPoint(2, new Vector3(ox, oy, GB.Depth));

        ox = (start_mousePos.x) + (newy * 0.5f) - (newx * scale);
        oy = (start_mousePos.y) - (newx * 0.5f) - (newy * scale);
        GB.Rage.SetPoint(3, new Vector3(ox, oy, GB.Depth));
        SendMessage("refreshEdit", GameObject.Find("Point " + 0).transform);
        GB.Rage.RefreshMeshInEditor(true, true);
    }

    /// <summary>
    /// On the first drag event of a gesture, this selects a shape or schedules the start of a new
    /// one; on every drag event, it reshapes the shape being drawn, rotates or scales Centr, or
    /// extends the lasso. All of it needs a single finger (fingersCount 0).
    /// </summary>
    public void OnFingerDrag(Lean.LeanFinger finger)
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
        RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray);
        if (hits != null && hits.Length > 0)
        {
            hit = GetObjectTap(hits);
        }
        if (drag == 0 && fingersCount == 0 && !finger.IsOverGui)
        {
            if (hit.collider != null)
            {
                if (hit.collider.transform.parent != null)
                {
                    // In select mode, the first drag over a shape that is not yet grouped selects
                    // it.
                    if (AddPoint == 0 && hit.collider.transform.parent.name != "Centr" && GB.tool == "tool:select")
                    {
                        select_object(hit.collider.gameObject);
                    }
                }
                if (AddPoint == 1 && !hit.collider.name.Contains("Point") && !hit.collider.name.Contains("Handle") && !finger.IsOverGui && GB.tool == "tool:polygon")
                {
                    // Each tool's start method runs 0.1 s later through Invoke, and reads mousePos
                    // at that time.
                    Invoke("CreatePolygon", 0.1f);
                }
                if (AddPoint == 1 && !hit.collider.name.Contains("Point") && !hit.collider.name.Contains("Handle") && !finger.IsOverGui && GB.tool == "tool:box")
                {
                    Invoke("beganBox", 0.1f);
                }
                
                if (AddPoint == 1 && !hit.collider.name.Contains("Point") && !hit.collider.name.Contains("Handle") && !finger.IsOverGui && GB.tool == "tool:circle")
                {
                    Invoke("beganCircle", 0.1f);
                }
                if (AddPoint == 1 && !hit.collider.name.Contains("Point") && !hit.collider.name.Contains("Handle") && !finger.IsOverGui && GB.tool == "tool:line")
                {
                    Invoke("beganLine", 0.1f);
                }
            }
            else
            {
                // A polygon drag may start on empty space, as the box, circle and line drags may.
                if (!finger.IsOverGui && (GB.tool == "tool:polygon" || GB.tool == "tool:select"))
                {
                    if (AddPoint == 1)
                    {
                        print("DR PPP" + hit.collider);
                        Invoke("CreatePolygon", 0.1f);
                    }
                }
                if (!finger.IsOverGui && GB.tool == "tool:box" && hit.collider == null)
                {
                    Invoke("beganBox", 0.1f);
                }
                if (!finger.IsOverGui && GB.tool == "tool:circle" && hit.collider == null)
                {
                    Invoke("beganCircle", 0.1f);
                }
                if (!finger.IsOverGui && GB.tool == "tool:line" && hit.collider == null)
                {
                    Invoke("beganLine", 0.1f);
                }
            }
            // Set here and cleared in OnFingerUp, so this block runs once per gesture.
            drag = 1;
        }
        if (GB.tool == "tool:polygon" || GB.tool == "tool:select")
        {
            if (AddPoint == 1 && fingersCount == 0 && Lean.LeanTouch.Fingers.Count == 1 && Draw == 1)
            {
                update_polygon();
            }
        }
        if (GB.tool == "tool:box")
        {
            if (fingersCount == 0 && Lean.LeanTouch.Fingers.Count == 1 && Draw == 1)
            {
                update_box();
            }
        }
        if (GB.tool == "tool:circle")
        {
            if (fingersCount == 0 && Lean.LeanTouch.Fingers.Count == 1 && Draw == 1)
            {
                update_circle();
            }
        }
        if (GB.tool == "tool:line")
        {
            if (fingersCount == 0 && Lean.LeanTouch.Fingers.Count == 1 && Draw == 1)
            {
                update_line_add();
            }
        }
        //ROTATE
        if (!finger.IsOverGui && fingersCount == 0 && GB.tool == "tool:rotate")
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(Centr.transform.position);
            Vector2 dir = Input.mousePosition - pos;
            // The new angle is the pointer's angle around Centr on screen minus baseAngle. With
            // baseAngle 30° and the pointer now at 75°, Centr turns to 45°.
            float newangle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - baseAngle;
            Centr.transform.localRotation = Quaternion.AngleAxis(newangle, Vector3.forward);
            foreach (RageSpline obj in object_sel)
            {
                LineRenderer line = obj.gameObject.GetComponent<LineRenderer>();
                update_line(line);
            }

        }
        //SCALE
        if (!finger.IsOverGui && fingersCount == 0 && GB.tool == "tool:scale" && distance_st > 0)
        {
            // Projects the pointer onto the z = 0 plane; the distance to Centr divided by
            // distance_st scales sav_scale. The distance_st > 0 guard avoids a division by zero
            // when the gesture began exactly on Centr.
            Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            float hd = 0f;
            new Plane(Vector3.forward, Vector3.zero).Raycast(inputRay, out hd);
            Centr.transform.localScale = sav_scale * (Vector2.Distance(Centr.transform.position, inputRay.GetPoint(hd)) / distance_st);
            SendMessage("Update_ramka");
        }

        if (AddPoint == 0 && !finger.IsOverGui && !Drag.dragging && fingersCount == 0 && draw_line && GB.tool == "tool:select")
        {
            // Trail points are kept unique and unsnapped; the width follows the camera scale.
            if (!pointsList.Contains(mousePos_no_grid))
            {
                pointsList.Add(mousePos_no_grid);
                lineDraw.positionCount = pointsList.Count;
                lineDraw.SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);
                lineDraw.widthMultiplier = 0.3f * MainCamera.transform.localScale.x;
                lineDraw.startWidth = 0.3f * MainCamera.transform.localScale.x;
                lineDraw.endWidth = 0.3f * MainCamera.transform.localScale.x;
            }

            // Lasso: dragging over a finished shape that is not yet under Centr adds it to the
            // selection; a selected locked shape stays under Objects, so it is added only once.
            if (hit.collider != null && hit.collider.tag == "drag" && hit.collider.transform.parent.name != "Centr" && !object_sel.Contains(hit.collider.GetComponent<RageSpline>()))
            {
                RageSpline obj = hit.collider.GetComponent<RageSpline>();
                object_sel.Add(obj);
                sel_all_objects();
            }
        }
    }

    /// <summary>
    /// Records which finger went down, and captures the start values that the rotate and scale
    /// drags measure against.
    /// </summary>
    public void OnFingerDown(Lean.LeanFinger finger)
    {
        if (!finger.IsOverGui)
        {
            fingersCount = finger.Index;
            // A second finger clears Drag.dragging and blocks the handlers that need fingersCount
            // 0.
            if (fingersCount > 0)
            {
                Drag.dragging = false;
            }
            draw_line = true;
        }
        //ROTATE
        if (!finger.IsOverGui && GB.tool == "tool:rotate")
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(Centr.transform.position);
            Vector2 dir = Input.mousePosition - pos;
            baseAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            // Subtracting Centr's current angle, taken from its right vector, lets a new drag
            // continue from the present rotation: at 20° with the pointer at 50°, baseAngle is
            // 30°.
            baseAngle -= Mathf.Atan2(Centr.transform.right.y, Centr.transform.right.x) * Mathf.Rad2Deg;
        }
        //SCALE
        if (!finger.IsOverGui && GB.tool == "tool:scale")
        {
            Vector3 mousePos = new Vector3(0.0f, 0.0f, 0.0f);
            Plane plane = new Plane(Vector3.forward, Vector3.zero);
            Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            float hd = 0f;
            if (plane.Raycast(inputRay, out hd))
            {
                mousePos = inputRay.GetPoint(hd);
            }
            Vector2 mp = new Vector2(Centr.transform.position.x, Centr.transform.position.y);
            // Start distance for the scale ratio in OnFingerDrag.
            distance_st = Vector2.Distance(mp, mousePos);

            float minX_ray = 0f;
            float maxX_ray = 0f;
            float minY_ray = 0f;
            float maxY_ray = 0f;
            foreach (RageSpline obj in object_sel)
            {
                PolygonCollider2D pcol_m = obj.gameObject.GetComponent<PolygonCollider2D>();
                if (pcol_m.bounds.min.x - pcol_m.transform.position.x < minX_ray)
                {
                    minX_ray = pcol_m.bounds.min.x - pcol_m.transform.position.x;
                }
                if (pcol_m.bounds.max.x - pcol_m.transform.position.x > maxX_ray)
                {
                    maxX_ray = pcol_m.bounds.max.x - pcol_m.transform.position.x;
                }
                if (pcol_m.bounds.min.y - pcol_m.transform.position.y < minY_ray)
                {
                    minY_ray = pcol_m.bounds.min.y - pcol_m.transform.position.y;
                }
                if (pcol_m.bounds.max.y - Centr.transform.position.y > maxY_ray)
                {
                    maxY_ray = pcol_m.bounds.max.y - pcol_m.transform.position.y;
                }
            }
            // Half extents of the selection's collider bounds measured from each shape's position;
            // for half sizes 3 and 4, hypotenuse is 5.
            float tempWidth = maxX_ray - minX_ray;
            float tempHeight = maxY_ray - minY_ray;

            float currWidth = (float)(tempWidth * 0.5);
            float currHeight = (float)(tempHeight * 0.5);

            print("weight_gr " + currWidth + "newheight " + currHeight);

            hypotenuse = (float)Math.Sqrt(currWidth * currWidth + currHeight * currHeight);

            print("hypotenuse " + hypotenuse);

            // Base scale that the drag ratio multiplies.
            sav_scale = Centr.transform.localScale;
        }
    }

    /// <summary>
    /// Ends a gesture. A polygon drag moves count on to the next point. Line, box and circle shapes
    /// are finished, selected and reset. A rotate gesture is baked into the spline points so Centr
    /// can return to zero rotation. The lasso trail is cleared at the end.
    /// </summary>
    public void OnFingerUp(Lean.LeanFinger finger)
    {

        if (!finger.IsOverGui)
        {
            drag = 0;
        }
        draw_line = false;

        if (!finger.IsOverGui && (GB.tool == "tool:polygon" || GB.tool == "tool:select"))
        {
            // Draw 1 here means a point was placed by dragging; count moves on so the next drag or
            // tap adds a new point.
            if (Lean.LeanTouch.Fingers.Count == 1 && Draw == 1)
            {
                print("ENDED" + GB.pointMarker.Count);
                Draw = 0;
                count++;
                print(GB.pointMarker.Count);
            }
        }
        if (!finger.IsOverGui && GB.tool == "tool:line")
        {
            if (Lean.LeanTouch.Fingers.Count == 1 && Draw == 1)
            {
                print("ENDED" + GB.pointMarker.Count);
                add_obj("l");
                draw_line = true;
                select_object(boxColliderObj);
                count = 0;
                Draw = 0;
            }
        }
        if (!finger.IsOverGui && GB.tool == "tool:box")
        {
            if (Lean.LeanTouch.Fingers.Count == 1 && Draw == 1)
            {
                add_obj("b");
                draw_line = true;
                select_object(boxColliderObj);
                count = 0;
                Draw = 0;
            }
        }
        
        if (!finger.IsOverGui && GB.tool == "tool:circle")
        {
            if (Lean.LeanTouch.Fingers.Count == 1 && Draw == 1)
            {
                add_obj("c");
                draw_line = true;
                select_object(boxColliderObj);
                count = 0;
                Draw = 0;
            }
        }
        //SCALE
        if (!finger.IsOverGui && GB.tool == "tool:scale")
        {
            if (Lean.LeanTouch.Fingers.Count == 1)
            {
            }
        }
        // Bakes the group rotation into each shape: it records the world positions of points and
        // handles under the rotated Centr, zeroes Centr's rotation, and writes them back in local
        // space, so the world shape stays the same. Centr's rotation is restored for each shape so
        // the next one is also read in its rotated pose, and it ends at zero.
        if (!finger.IsOverGui && GB.tool == "tool:rotate")
        {
            Vector3 rot = Centr.transform.eulerAngles;

            print("ROTOTOTOTOTT" + rot);
            foreach (RageSpline obj in object_sel)
            {
                RageSplinePoint[] points = obj.spline.points;
                print("originalVerts " + obj.transform.TransformPoint(points[0].point));
                print("newVerts " + obj.transform.TransformPoint(points[0].point));
                Vector3[] tempPoints = new Vector3[points.Length];
                Vector3[] tempCtrlIn = new Vector3[points.Length];
                Vector3[] tempCtrlOut = new Vector3[points.Length];
                for (int i = 0; i < points.Length; i++)
                {

                    tempPoints[i] = obj.transform.TransformPoint(points[i].point);
                    tempCtrlIn[i] = obj.GetInControlPositionWorldSpace(i);
                    tempCtrlOut[i] = obj.GetOutControlPositionWorldSpace(i);
                    print("inCtrl sav " + points[i].inCtrl);
                    print("inCtrl 1 apply" + obj.transform.InverseTransformPoint(tempCtrlIn[i]));
                }
                Centr.transform.eulerAngles = new Vector3(0f, 0f, 0f);  //reset for apply changes

                for (int i = 0; i < points.Length; i++)
                {
                    print("inCtrl apply" + obj.transform.InverseTransformPoint(tempCtrlIn[i]));
                    points[i].point = obj.transform.InverseTransformPoint(tempPoints[i]);
                    obj.SetInControlPositionWorldSpace(i, tempCtrlIn[i]);
                    obj.SetOutControlPositionWorldSpace(i, tempCtrlOut[i]);

                }

                obj.RefreshMeshInEditor(true, true, true);
                LineRenderer line = obj.gameObject.GetComponent<LineRenderer>();
                update_line(line);
                Centr.transform.eulerAngles = rot;
            }
            Centr.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }

        lineDraw.positionCount = 0;
        pointsList.Clear();
    }

    /// <summary>
    /// Moves this component's GameObject toward zoomTowards by amount / orthographicSize of the
    /// remaining distance and changes the size by amount, clamped to [1, 20]. At size 10 with
    /// amount 0.5, it moves 5% of the way and the size becomes 9.5. At size exactly 1 or 20, only
    /// the size changes.
    /// </summary>
    void ZoomOrthoCamera(Vector3 zoomTowards, float amount)
    {
        float mult = 1.0f / Camera.main.orthographicSize * amount;
        if (Camera.main.orthographicSize != 20f && Camera.main.orthographicSize != 1f)
        {
            transform.position += (zoomTowards - transform.position) * mult;
        }
        Camera.main.orthographicSize -= amount;
        Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, 1f, 20f);
    }

    /// <summary>
    /// Every frame: projects the pointer onto the GB.Depth plane into mousePos, handles keyboard
    /// shortcuts, scroll zoom and copy and paste, and keeps the marker and outline widths in step
    /// with the camera scale while a selection exists.
    /// </summary>
    void Update()
    {
        ColorButtonStroke.color = ColorButton.color;
        EditPoint = AddPoint;

        var plane = new Plane(new Vector3(0f, 0f, 1), new Vector3(0f, 0f, GB.Depth));
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float enter = 0.0f;
        if (plane.Raycast(ray, out enter))
        {
            //Get the point that is clicked
            mousePos = ray.GetPoint(enter);
            mousePos_no_grid = ray.GetPoint(enter);
            float x = mousePos.x;
            float y = mousePos.y;
            if (GB.Grid_on)
            {
                // Snaps to the nearest multiple of GB.Grid: with a grid of 0.5, x 1.3 becomes 1.5;
                // with a grid of 1, 2.4 becomes 2.
                x = GB.Grid * Mathf.Round(x / GB.Grid);
                y = GB.Grid * Mathf.Round(y / GB.Grid);
                mousePos.x = x;
                mousePos.y = y;
            }
            else
            {
                // Without the grid, the value is rounded to 3 decimals through text, so 1.23456
                // becomes 1.235; format and parse use the same current culture.
                x = float.Parse(String.Format("{0:F3}", x));
                y = float.Parse(String.Format("{0:F3}", y));
                mousePos.x = x;
                mousePos.y = y;
            }
        }
        // The P shortcut is ignored while the on-screen keyboard is open, so typing a level name
        // does not start play.
        if (Input.GetKeyDown(KeyCode.P) && !KeyboardGroup.activeSelf)
        {
             playGame();
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
             lock_object();
        }
        if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete))
        {
            remove_obj();
        }
        if (Input.GetKeyDown(KeyCode.Return))
        {
           add_polygon();
        }
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            ZoomOrthoCamera(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.5f);
        }
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            ZoomOrthoCamera(Camera.main.ScreenToWorldPoint(Input.mousePosition), -0.5f);
        }
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftCommand))
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                // Copy empties the clipboard, moves CopyObj to Centr, and clones the selection
                // under it with the same world positions, so the clones keep their offsets from
                // Centr.
                RageSpline[] ch = CopyObj.GetComponentsInChildren<RageSpline>(true);
                foreach (RageSpline c in ch)
                {
                    Destroy(c.gameObject);
                }
                CopyObj.transform.position = Centr.transform.position;
                foreach (RageSpline obj in object_sel)
                {
                    GameObject clone = Instantiate(obj.gameObject, obj.transform.position, obj.transform.rotation);
                    clone.name = obj.gameObject.name;
                    clone.transform.parent = CopyObj.transform;
                }
            }
        }

        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftCommand))
        {
            if (Input.GetKeyDown(KeyCode.V))
            {
                RageSpline[] ch = CopyObj.GetComponentsInChildren<RageSpline>(true);
                // Moving CopyObj to the camera's x and y first carries its clones along, so pasted
                // shapes keep their offsets from the view centre: a shape 1 unit right of Centr
                // lands 1 unit right of the camera. The pasted clones then become the selection.
                CopyObj.transform.position = new Vector3(MainCamera.transform.position.x, MainCamera.transform.position.y, CopyObj.transform.position.z);
                cancel_select_object(); 
                foreach (RageSpline obj in ch)
                {
                    GameObject clone = Instantiate(obj.gameObject, new Vector3(obj.transform.position.x, obj.transform.position.y, obj.transform.position.z), obj.transform.rotation);
                    clone.name = obj.gameObject.name;
                    clone.transform.parent = Objects.transform;
                    // Renaming the material makes the renderer use its own material instance,
                    // separate from the copied shape's.
                    clone.GetComponent<MeshRenderer>().material.name = "copMat";

                    object_sel.Add(clone.GetComponent<RageSpline>());
                }
                sel_all_objects();
            }
        }
        if (isSelecting)
        {
            GameObject[] pp = GameObject.FindGameObjectsWithTag("point");
            foreach (GameObject p in pp)
            {
                p.transform.localScale = new Vector3(point_size * MainCamera.transform.localScale.x, point_size * MainCamera.transform.localScale.x, 1f);
                if (p.name.Contains("Handle"))
                {
                    LineRenderer handleLine = p.GetComponent<LineRenderer>();
                    // Handle lines take their width from the first camera in Camera.allCameras,
                    // not from MainCamera.
                    handleLine.widthMultiplier = point_line_size * Camera.allCameras[0].transform.localScale.x;
                    handleLine.startWidth = point_line_size * Camera.allCameras[0].transform.localScale.x;
                    handleLine.endWidth = point_line_size * Camera.allCameras[0].transform.localScale.x;
                }
            }
            if (count == 1 && AddPoint == 1 && Draw == 1)
            {
                LineRenderer line = GB.Rage.gameObject.GetComponent<LineRenderer>();
                line.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                line.startWidth = line_size * MainCamera.transform.localScale.x;
                line.endWidth = line_size * MainCamera.transform.localScale.x;
            }
            if (GB.Rage.vertexCount > 2 && CreateObj == 0)
            {
                // Extents of the selected colliders measured from Centr.
                float minX_ray = 0f;
                float maxX_ray = 0f;
                float minY_ray = 0f;
                float maxY_ray = 0f;
                foreach (RageSpline obj in object_sel)
                {
                    //update point_line size
                    LineRenderer line = obj.gameObject.GetComponent<LineRenderer>();
                    if (line)
                    {
                        line.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                        line.startWidth = line_size * MainCamera.transform.localScale.x;
                        line.endWidth = line_size * MainCamera.transform.localScale.x;
                    }

                    PolygonCollider2D pcol_m = obj.gameObject.GetComponent<PolygonCollider2D>();
                    if (pcol_m.bounds.min.x - Centr.transform.position.x < minX_ray)
                    {
                        minX_ray = pcol_m.bounds.min.x - Centr.transform.position.x;
                    }
                    if (pcol_m.bounds.max.x - Centr.transform.position.x > maxX_ray)
                    {
                        maxX_ray = pcol_m.bounds.max.x - Centr.transform.position.x;
                    }
                    if (pcol_m.bounds.min.y - Centr.transform.position.y < minY_ray)
                    {
                        minY_ray = pcol_m.bounds.min.y - Centr.transform.position.y;
                    }
                    if (pcol_m.bounds.max.y - Centr.transform.position.y > maxY_ray)
                    {
                        maxY_ray = pcol_m.bounds.max.y - Centr.transform.position.y;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Builds a closed regular polygon named p_edit with vertices 1.5 units from the world origin,
    /// one every 360 / numOfPoints degrees; 6 points give 60° steps. The first two vertices
    /// overwrite the two initial points, and the rest are inserted with AddPoint.
    /// </summary>
    public void CreateCircle(int numOfPoints, Vector3 m_pos)
    {
        boxColliderObj = new GameObject();
        boxColliderObj.name = "p_edit";
        boxColliderObj.transform.position = new Vector3(0f, 0f, GB.Depth);
        GB.Rage = boxColliderObj.AddComponent<RageSpline>();
        GB.Rage.SetFillColor1(ColorButton.color);
        GB.Rage.SetFill(RageSpline.Fill.Solid);
        GB.Rage.SetPoint(0, new Vector3(mousePos.x, mousePos.y, GB.Depth));
        GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, GB.Depth));
        GB.Rage.VertexDensity = 10;
        GB.Rage.SetOutline(RageSpline.Outline.None);
        GB.Rage.SetOutlineWidth(0f);
        GB.Rage.corners = RageSpline.Corner.Beak;
        GB.Rage.antiAliasingWidth = 0.0f;
        GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
        GB.Rage.LockPhysicsToAppearence = true;
        GB.Rage.RefreshMeshInEditor(true, true);
        SendMessage("StartObj", 1);
        Renderer rend = GB.Rage.GetComponent<Renderer>();
        rend.sortingLayerName = "z 0";
        rend.sortingOrder = GB.Order;
        GB.Order++;


        float angle = 360f / numOfPoints;

        List<Vector3> PointsArray = new List<Vector3>();
        //Set first point
        Quaternion next_angle = Quaternion.Euler(new Vector3(0, 0, angle));
        PointsArray.Add(next_angle * new Vector3(0f, 1.5f, 0f));

        count++;
        SendMessage("addPoint");
        for (int i = 0; i < numOfPoints; i++)
        {
            //получаем координаты каждой вершины полигона
            PointsArray.Add((next_angle) * (PointsArray[PointsArray.Count - 1]));
            Vector3 pp = (next_angle) * (PointsArray[PointsArray.Count - 1]);
            print("vvv " + (PointsArray.Count - 1));
            if (i < 2)
            {
                GB.Rage.SetPoint(i, new Vector3(pp.x, pp.y, GB.Rage.gameObject.transform.position.z));
                print("SET " + i + "x  " + pp.x);
                
            }

            if (i > 1)
            {
                GB.Rage.AddPoint(i, new Vector3(pp.x, pp.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(i, new Vector3(pp.x, pp.y, GB.Rage.gameObject.transform.position.z));
                SendMessage("addPoint");
                print("add " + i + "x  " + pp.x);
                count++;
            }
        }
        select_object(boxColliderObj);


    }

    /// <summary>
    /// Polygon tool step, chosen by count. At 0 it creates a p_edit shape with no fill and two
    /// points at the pointer. At 1 it moves point 1 to the pointer and selects the shape. Above 1
    /// it switches to a solid fill, inserts a point at the pointer and shows the draw menu.
    /// update_polygon then hooks the new point's handle to the pointer.
    /// </summary>
    public void CreatePolygon()
    {
        print(GB.tool + "    NNNNNNNNNNN   " + Lean.LeanTouch.Fingers.Count + "c " + count);
       
        // Only a single-finger press in the polygon tool builds points.
        if (GB.tool == "tool:polygon" && Lean.LeanTouch.Fingers.Count == 1)
        {
            Draw = 1;
            CreateObj = 1;
            if (count == 0)
            {
                boxColliderObj = new GameObject();
                boxColliderObj.name = "p_edit";
                boxColliderObj.transform.position = new Vector3(0f, 0f,  GB.Depth);
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.SetFillColor1(ColorButton.color);
                GB.Rage.SetFill(RageSpline.Fill.None);
                GB.Rage.SetPoint(0, new Vector3(mousePos.x, mousePos.y, GB.Depth));
                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, GB.Depth));
                GB.Rage.VertexDensity = 10;
                GB.Rage.SetOutline(RageSpline.Outline.Free);
                GB.Rage.SetOutlineWidth(0f);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0.0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                GB.Rage.LockPhysicsToAppearence = true;
                GB.Rage.RefreshMeshInEditor(true, true);
                SendMessage("StartObj", 1);
                Renderer rend = GB.Rage.GetComponent<Renderer>();
                rend.sortingLayerName = "z 0";
                rend.sortingOrder = GB.Order;
                GB.Order++;
                GB.Rage.mass = 0;
                GB.Rage.friction = 10;
                GB.Rage.bounce = 0;
                print(" ADD " + GB.Rage.gameObject.transform.position.z);
            }
            if (count == 1)
            {
                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                select_object(GB.Rage.gameObject);
                LineRenderer line = GB.Rage.gameObject.GetComponent<LineRenderer>();
                line.widthMultiplier = line_size * MainCamera.transform.localScale.x;
                line.startWidth = line_size * MainCamera.transform.localScale.x;
                line.endWidth = line_size * MainCamera.transform.localScale.x;
                line.sortingLayerName = "select";
                SendMessage("addPoint");
            }
            if (count > 1)
            {
                // From the third point on, the shape is filled and has no outline.
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetFill(RageSpline.Fill.Solid);
                GB.Rage.AddPoint(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetInControlPositionWorldSpace(count, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
                print(GB.Rage + "  ADDDD " + GB.Rage.GetPositionWorldSpace(count));
                MenuDraw.SetActive(true);
                MenuObject.SetActive(false);
                SendMessage("addPoint");
            }
            update_polygon();
        }
        if (GB.pointMarker.Count > 2 && GB.tool == "tool:line")
        {
            print("ccc" + count);
            GB.vert.Add(GB.pointMarker[count].transform.position);
            print("ccc" + count);
            CreateMesh();
        }
    }

    public void Line()
    {
        if (GB.pointMarker.Count == 1)
        {
            line.SetPosition(0, GB.pointMarker[count].transform.position);
            line.SetPosition(1, GB.pointMarker[count].transform.position);
        }
        if (GB.pointMarker.Count > 2)
        {
            LineRenderer line = GB.pointMarker[0].GetComponent<LineRenderer>();
            if (line)
            {
                line.SetPosition(1, GB.pointMarker[count].transform.position);
            }
        }
    }

    /// <summary>
    /// Refreshes the outlines of the selected shapes once more than two point markers exist, or in
    /// the line tool.
    /// </summary>
    public void CreateMesh()
    {
        if (GB.pointMarker.Count > 2)
        {
            print("redraw");
            update_line_mes();
        }
        if (GB.tool == "tool:line")
        {
            update_line_mes();
        }
    }

    /// <summary>
    /// Moves the shape's pivot to the average of its spline points while keeping its world shape.
    /// Local points (0,0), (4,0), (4,2), (0,2) under a transform at the origin give a centre of
    /// (2,1): the points shift by (-2,-1) and the transform moves to (2,1). The z of the points is
    /// set to 0.
    /// </summary>
    public void ReCenter()
    {
        Vector2 center = Vector2.zero;
        for (var i = 0; i < GB.Rage.spline.points.Length; i++)
        {
            var point = new Vector2(GB.Rage.spline.points[i].point.x, GB.Rage.spline.points[i].point.y);
            center += point;
        }

        center /= GB.Rage.spline.points.Length;
        center += new Vector2(GB.Rage.transform.position.x, GB.Rage.transform.position.y);

        Vector2 diff = (center - new Vector2(GB.Rage.transform.position.x, GB.Rage.transform.position.y));
        for (var i = 0; i < GB.Rage.spline.points.Length; i++)
        {
            Vector3 newPos = new Vector3(GB.Rage.spline.points[i].point.x - diff.x, GB.Rage.spline.points[i].point.y - diff.y, 0f);
            GB.Rage.SetPoint(i, newPos);
        }
        GB.Rage.RefreshMeshInEditor(true, true);
        GB.Rage.transform.position = new Vector3(center.x, center.y, GB.Rage.transform.position.z);
    }

    /// <summary>
    /// Finishes the shape in boxColliderObj: it gets the one-letter name that Save, load_obj and
    /// edit_obj recognise, tag "drag" so it can be selected and lassoed, its markers are destroyed,
    /// its pivot is recentred, and the group pivot is rebuilt around the selection.
    /// </summary>
    public void add_obj(string tip)
    {
        print("<color=red> END POLYGON </color>");

        count = 0;
        boxColliderObj.name = tip;
        boxColliderObj.tag = "drag";
        GameObject[] pp = GameObject.FindGameObjectsWithTag("point");
        foreach (GameObject p in pp)
        {
            Destroy(p);
        }
        ReCenter();
        update_line_mes();
        MenuObject.SetActive(true);
        reset_centr();
    }

    /// <summary>
    /// Deletes the selected shapes, but only outside editing (EditPoint 0). The loop runs from the
    /// end so removing entries does not skip any; Destroy takes effect at the end of the frame.
    /// </summary>
    public void remove_obj()
    {
        print("remove");
        if (EditPoint == 0)
        {
            for (int i = object_sel.Count - 1; i >= 0; i--)
            {
                RageSpline obj = object_sel[i].gameObject.GetComponent<RageSpline>();
                Destroy(object_sel[i].gameObject);
                object_sel.Remove(obj);
            }
        }
    }

    /// <summary>
    /// Restores shapes that already exist under Objects, matching the n-th RageSpline to the n-th
    /// saved entry, so the shapes must be in saved order and no more numerous than the entries.
    /// Each one gets back its saved position, rotation and scale, and its Rigidbody2D and related
    /// parts are removed as the mass and k values direct.
    /// </summary>
    public void load_obj_physic(List<objects_prop> obj_load)
    {
        RageSpline[] splines = GameObject.Find("Objects").GetComponentsInChildren<RageSpline>(true);
        int i = 0;
        foreach (RageSpline rage in splines)
        {
            rage.gameObject.tag = "drag";
            GB.Rage = rage;
            boxColliderObj = rage.gameObject;
            if (obj_load[i].m == 0)
            {
                if (obj_load[i].o == 1)
                {
                    rage.RefreshMeshInEditor(true, true);
                }
                if (obj_load[i].k != 0)
                {
                    boxColliderObj.SetActive(false);
                    // ch[0] is boxColliderObj's own Transform, because GetComponentsInChildren
                    // includes the object itself, so ch[1] is its first descendant.
                    Transform[] ch = boxColliderObj.GetComponentsInChildren<Transform>(true);
                    Destroy(ch[1].gameObject);
                    HingeJoint2D joint = boxColliderObj.GetComponent<HingeJoint2D>();
                    Destroy(joint);
                    Rigidbody2D rb = boxColliderObj.GetComponent<Rigidbody2D>();
                    rb.isKinematic = true;
                    Destroy(rb);
                }
                boxColliderObj.transform.position = new Vector3(obj_load[i].p.x, obj_load[i].p.y, obj_load[i].p.z);
                boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[i].r, Vector3.forward);
                boxColliderObj.transform.localScale = new Vector3(obj_load[i].s.x, obj_load[i].s.y, 1f);
                boxColliderObj.SetActive(true);
            }
            if (obj_load[i].m > 0)
            {
                if (obj_load[i].o == 1)
                {
                    rage.RefreshMeshInEditor(true, true);
                }
                Renderer rend = GB.Rage.GetComponent<Renderer>();
                
                if (obj_load[i].m > 0)
                {
                    boxColliderObj.SetActive(false);
                    // Shapes with mass above 0 get "_Reff" set to 0 on their material; the object
                    // is inactive while its components are removed.
                    rend.material.SetInt("_Reff", 0);
                    if (obj_load[i].k == 0)
                    {
                        Rigidbody2D rb = boxColliderObj.GetComponent<Rigidbody2D>();
                        rb.isKinematic = true;
                        Destroy(rb);
                    }
                    if (obj_load[i].k != 0)
                    {
                        Transform[] ch = boxColliderObj.GetComponentsInChildren<Transform>(true);
                        Destroy(ch[1].gameObject);
                        HingeJoint2D joint = boxColliderObj.GetComponent<HingeJoint2D>();
                        Destroy(joint);
                        Rigidbody2D rb = boxColliderObj.GetComponent<Rigidbody2D>();
                        rb.isKinematic = true;
                        Destroy(rb);
                    }
                }
                boxColliderObj.transform.position = new Vector3(obj_load[i].p.x, obj_load[i].p.y, obj_load[i].p.z);
                boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[i].r, Vector3.forward);
                boxColliderObj.transform.localScale = new Vector3(obj_load[i].s.x, obj_load[i].s.y, 1f);
            }
            boxColliderObj.SetActive(true);

            GB.Order++;
            i++;
        }
    }

    /// <summary>
    /// Builds one new shape per saved entry: transform, fill, spline points with naturals and
    /// control handles, density, sorting layer "z " + layer, and physics values. Each entry needs
    /// at least two points, because v[0] and v[1] are written before the AddPoint loop.
    /// </summary>
    public void load_obj(List<objects_prop> obj_load)
    {
        for (var i = 0; i < obj_load.Count; i++)
        {
            boxColliderObj = new GameObject();
            boxColliderObj.name = obj_load[i].t;
            boxColliderObj.tag = "drag";
            boxColliderObj.transform.position = new Vector3(obj_load[i].p.x, obj_load[i].p.y, obj_load[i].p.z);
            boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[i].r, Vector3.forward);
            boxColliderObj.transform.localScale = new Vector3(obj_load[i].s.x, obj_load[i].s.y, 1f);
            boxColliderObj.transform.parent = Objects.transform;
            GB.Rage = boxColliderObj.AddComponent<RageSpline>();
            GB.Rage.SetFillColor1(new Color(obj_load[i].c.x, obj_load[i].c.y, obj_load[i].c.z, obj_load[i].c.w));
            GB.Rage.SetNatural(0, obj_load[i].v[0].natural);
            GB.Rage.SetPoint(0, obj_load[i].v[0].point);
            GB.Rage.SetInControlPositionPointSpace(0, obj_load[i].v[0].inCtrl);
            GB.Rage.SetOutControlPositionPointSpace(0, obj_load[i].v[0].outCtrl);
            GB.Rage.SetNatural(1, obj_load[i].v[1].natural);
            GB.Rage.SetPoint(1, obj_load[i].v[1].point);
            GB.Rage.SetInControlPositionPointSpace(1, obj_load[i].v[1].inCtrl);
            GB.Rage.SetOutControlPositionPointSpace(1, obj_load[i].v[1].outCtrl);

            // Points from index 2 on are inserted one by one, and then their handles are set in
            // point space, as Save stored them.
            for (var j = 2; j < obj_load[i].v.Length; j++)
            {
                GB.Rage.AddPoint(j, obj_load[i].v[j].point);
                GB.Rage.SetNatural(j, obj_load[i].v[j].natural);
                GB.Rage.SetInControlPositionPointSpace(j, obj_load[i].v[j].inCtrl);
                GB.Rage.SetOutControlPositionPointSpace(j, obj_load[i].v[j].outCtrl);
            }
            GB.Rage.VertexDensity = obj_load[i].g;
            GB.Rage.SetOutline(RageSpline.Outline.None);
            GB.Rage.antiAliasingWidth = 0.0f;
            GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
            GB.Rage.LockPhysicsToAppearence = true;
            GB.Rage.RefreshMeshInEditor(true, true);
            Renderer rend = GB.Rage.GetComponent<Renderer>();
            rend.sortingLayerName = "z " + obj_load[i].i;
            // Sorting orders are renumbered from GB.Order in list order, not taken from the saved
            // l field.
            rend.sortingOrder = GB.Order;
            GB.Order++;
            GB.Rage.layer = obj_load[i].i;
            // Gives each shape its own material instance, so a change to one shape's material does
            // not spread to the others.
            rend.material = new Material(rend.material);
            rend.material.name = "newMat";
            if (obj_load[i].i != 0)
            {
                rend.material = new Material(rend.material);
                rend.material.SetInt("_Reff", 0);
            }
            GB.Rage.locked = obj_load[i].z;
            GB.Rage.mass = obj_load[i].m;
            GB.Rage.friction = obj_load[i].f;
            GB.Rage.bounce = obj_load[i].b;
            GB.Rage.coll = obj_load[i].o;
            GB.Rage.rot = obj_load[i].k;
        }
    }

    /// <summary>
    /// Reopens a finished shape: it gets its *_edit name, so a double tap or endObject can finish
    /// it again, and tag "Untagged", so lasso ignores it while select_object still accepts it.
    /// GB.Rage and the draw menu switch to it, and StartObj is sent with 2.
    /// </summary>
    public void edit_obj(string tip)
    {
        count = 0;
        boxColliderObj.name = tip;
        boxColliderObj.tag = "Untagged";
        GB.Rage = boxColliderObj.GetComponent<RageSpline>();
        MenuDraw.SetActive(true);
        MenuObject.SetActive(false);
        print("SSFWFGWGAGAGGWG");

        SendMessage("StartObj", 2);
    }
    /// <summary>
    /// Refreshes the outline of each selected shape; the tip argument is not read.
    /// </summary>
    public void edit_obj_old(string tip)
    {

        foreach (RageSpline obj in object_sel)
        {
            LineRenderer lineadd = obj.gameObject.GetComponent<LineRenderer>();
            update_line(lineadd);
        }

    }
}
