/*
 * Drives the editor scene with scripted input through EngineTest's Open and Run, then reads
 * shapes, renderers, the camera and the level files back to check them. Each test starts either
 * from OpenLevelWithBox or from its own GB.LevelName and Open. Shapes, Points and Shown turn scene
 * state into values that can be compared, so geometry is checked as a string of world-space
 * corners. File tests work in the levels folder under data, where a thumbnail sits beside its
 * level as the level's name plus ".jpg". Some tests pass through the game or the menu and come
 * back, to show that shapes and files survive each load.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The editor's panels, its keys and buttons on the selection, and the level's files: saving,
/// loading, naming, renaming, duplicating and removing.
/// </summary>
public class EditorLevelTest : EngineTest
{
    /// <summary>
    /// World-space corners of the box that OpenLevelWithBox draws, in the format Points produces.
    /// Later tests compare shapes against it after a save, a load or a paste, to show that the
    /// geometry came through unchanged.
    /// </summary>
    const string Box = "(0.00, 0.00) (3.00, 0.00) (3.00, 2.00) (0.00, 2.00)";

    /// <summary>
    /// Level "t" opened in the editor, with a box from (0,0) to (3,2) drawn and selected.
    /// </summary>
    static void OpenLevelWithBox()
    {
        // The name must be set before Open: with no name, the editor opens its naming keyboard
        // instead, as ANewLevelIsNamedWithTheKeyboardAndAnEmptyNameIsRefused shows.
        GB.LevelName = "t";
        Open("editor");
        // The box tool and a drag from (0,0) to (3,2) in world units draw the box. The drawn shape
        // is left selected, and tests that then press keys or the move tool rely on that
        // selection.
        Run("click Button_box", "drag 0 0 3 2");
    }

    string Level(string name)
    {
        // data is EngineTest's folder. Level files and their ".jpg" thumbnails are read and
        // written in its levels subfolder.
        return Path.Combine(data, "levels", name);
    }

    /// <summary>
    /// The shapes of the level: the children of Objects and of Centr (not the clipboard's copies).
    /// </summary>
    static RageSpline[] Shapes()
    {
        // A shape counts only under Objects or Centr: a selection picked with the move tool is
        // moved under Centr, and it still counts. Copies held anywhere else are skipped. The null
        // test drops destroyed objects that are still listed, because Unity's == treats a
        // destroyed object as null.
        return Engine.SceneObjects.Where(go => go != null && go.transform.parent != null && (go.transform.parent.name == "Objects" || go.transform.parent.name == "Centr"))
            .Select(go => go.GetComponent<RageSpline>()).Where(r => r != null).ToArray();
    }

    static string Points(RageSpline shape)
    {
        // TransformPoint maps each local spline point to world space. The cast to Vector2 drops z,
        // so a change of depth leaves the string as it was. The points are joined with spaces, as
        // in Box.
        return string.Join(" ", shape.spline.points.Select(p => (Vector2)shape.transform.TransformPoint(p.point)));
    }

    static bool Shown(string name)
    {
        // The first object with this name is used. A missing name, or an object under an inactive
        // parent, both read as not shown.
        GameObject go = Engine.SceneObjects.FirstOrDefault(o => o != null && o.name == name);
        return go != null && go.activeInHierarchy;
    }

    [Fact]
    public void ColourPanelSlidersColourTheSelectedShape()
    {
        OpenLevelWithBox();
        // The four sliders set R, G, B and A of the selected shape's fill one by one, so all four
        // values end up in a single Color.
        Run("click Button_color", "slide SliderR 0.25", "slide SliderG 0.5", "slide SliderB 0.75", "slide SliderA 0.5");
        Assert.True(Shown("SelectColor"));
        Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 0.5f), Shapes().Single().GetFillColor1());
    }

    [Fact]
    public void LayerPanelButtonsAndSlidersChangeOrderAndDepth()
    {
        OpenLevelWithBox();
        // A second box is drawn at x 4..6 so that layer order has two shapes to rank. The move
        // tool's tap at (1,1) picks the first box, which puts it under Centr, where Single finds
        // it.
        Run("drag 4 0 6 2", "click Button_move", "tap 1 1");
        RageSpline first = Shapes().Single(s => s.transform.parent.name == "Centr");
        Renderer order = first.GetComponent<Renderer>();
        // With two shapes the order runs from 0 to 1: Top and TopStep give 1, while Back and
        // BackStep give 0.
        Run("click Button_layer", "click Top");
        Assert.Equal(1, order.sortingOrder);
        Run("click BackStep");
        Assert.Equal(0, order.sortingOrder);
        Run("click TopStep");
        Assert.Equal(1, order.sortingOrder);
        Run("click Back");
        Assert.Equal(0, order.sortingOrder);
        Run("slide ORDER 1");
        Assert.Equal(1, order.sortingOrder);
        // A single depth slider sets three things together: the z position, a sorting layer named
        // "z " plus the depth, and the GameObject layer.
        Run("slide LayerDEPTH 3");
        Assert.Equal(3f, first.transform.position.z);
        Assert.Equal("z 3", order.sortingLayerName);
        Assert.Equal(3, first.layer);
    }

    [Fact]
    public void SettingsPanelSetsBackgroundAndGridAndGridButtonSnapsThePointer()
    {
        GB.LevelName = "t";
        Open("editor");
        Run("click Button_setting", "slide SliderR 0.2", "slide SliderG 0.4", "slide SliderB 0.6", "slide SliderGrid 2");
        // The background takes R, G and B from the sliders, and its alpha stays 1.
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1f), Camera.main.backgroundColor);
        Assert.Equal(2f, GB.Grid);
        // With the grid on at size 2, each end of the drag snaps to the nearest multiple of 2.
        // Thus 0.3 and -0.4 go to 0, while 3.2 and 4.1 go to 4, which gives a 4 by 4 box.
        Run("click Button_grid", "click Button_box", "drag 0.3 -0.4 3.2 4.1");
        Assert.Equal("(0.00, 0.00) (4.00, 0.00) (4.00, 4.00) (0.00, 4.00)", Points(Shapes().Single()));
    }

    [Fact]
    public void LockKeyLocksTheSelectionAndLockButtonUnlocksItBackIntoTheGroup()
    {
        OpenLevelWithBox();
        RageSpline box = Shapes().Single();
        Run("key L");
        Assert.Equal(1, box.locked);
        // L sets locked to 1. The lock button, then the move tool and a tap, set it back to 0 and
        // put the shape under Centr again.
        Run("click Button_lock", "click Button_move", "tap 1 1");
        Assert.Equal(0, box.locked);
        Assert.Equal("Centr", box.transform.parent.name);
    }

    [Fact]
    public void BackspaceAndEraseDeleteTheSelectionButNotWhilePointsAreEdited()
    {
        OpenLevelWithBox();
        // Two taps on the same shape start point editing, which renames it "b_edit". Backspace
        // then leaves the shape in place.
        Run("click Button_move", "tap 1 1", "tap 1 1");
        Assert.Equal("b_edit", Shapes().Single().name);
        Run("key Backspace");
        Assert.Single(Shapes());
        // Choosing the move tool again ends point editing, so Backspace deletes. The erase button
        // deletes the new selection in the same way.
        Run("click Button_move", "key Backspace");
        Assert.Empty(Shapes());
        Run("click Button_box", "drag 0 0 3 2", "click Button_move", "click Button_erase");
        Assert.Empty(Shapes());
    }

    [Fact]
    public void CopyAndPasteMakeASecondSelectedShapeWithTheSamePoints()
    {
        OpenLevelWithBox();
        RageSpline box = Shapes().Single();
        // The paste is named "b" like the drawn box, keeps its local points and its z, and becomes
        // the only selected shape.
        Run("click Button_move", "key LeftControl C", "key LeftControl V");
        RageSpline copy = Shapes().Single(s => s != box);
        Assert.Equal("b", copy.name);
        Assert.Equal(box.spline.points.Select(p => p.point), copy.spline.points.Select(p => p.point));
        Assert.Equal(new[] { copy }, Draw_my.object_sel);
        Assert.Equal(box.transform.position.z, copy.transform.position.z);

        // After the wait, the drag moves the pasted copy. It ends at x -1.5..1.5 and y -7..-5,
        // still 3 wide and 2 high, while the original box keeps the corners in Box.
        Run("wait 0.5", "drag -1 -0.5 -1 -6.5");
        Assert.Equal("(-1.50, -7.00) (1.50, -7.00) (1.50, -5.00) (-1.50, -5.00)", Points(copy));
        // A second paste adds a third shape.
        Run("key LeftControl V");
        Assert.Equal(3, Shapes().Length);
        Assert.Equal(Box, Points(box));
    }

    [Fact]
    public void ScrollingUpZoomsIn()
    {
        GB.LevelName = "t";
        Open("editor");
        Run("scroll 1");
        // A positive scroll brings orthographicSize below 10.
        Assert.True(Camera.main.orthographicSize < 10f);
    }

    [Fact]
    public void FotoWritesTheThumbnailBesideTheLevel()
    {
        OpenLevelWithBox();
        Run("click Button_foto");
        // Foto writes the thumbnail beside the level as "t.jpg" and then shows CanvasMenu.
        byte[] jpg = File.ReadAllBytes(Level("t.jpg"));
        // Only the first two bytes are compared, which checks how the file opens rather than its
        // whole content.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2));
        Assert.True(Shown("CanvasMenu"));
    }

    [Fact]
    public void PlayWritesTheLevelFileAndOpensTheGameWithTheShapesKept()
    {
        OpenLevelWithBox();
        // P saves the level and loads the game scene. The shape is kept across the load with the
        // same corners.
        Run("key P");
        Assert.Equal("game", Scene());
        // The level file is LZMA-compressed UTF-8 JSON of SaveClass, the same packing that
        // MenuTest's Pack produces.
        byte[] json = LZMAtools.DecompressLZMAByteArrayToByteArray(File.ReadAllBytes(Level("t")));
        SaveClass saved = JsonUtility.FromJson<SaveClass>(System.Text.Encoding.UTF8.GetString(json));
        Assert.Equal("b", saved.obj.Single().t);
        Assert.Equal(Box, Points(Shapes().Single()));
    }

    [Fact]
    public void EditFromTheGameBringsTheSameShapesBack()
    {
        OpenLevelWithBox();
        // Play, Pause and Edit go to the game and back again. Exactly one Objects must exist
        // afterwards, so the kept root is not built a second time.
        Run("click Button_play", "click Pause", "click Edit");
        Assert.Equal("editor", Scene());
        RageSpline box = Shapes().Single();
        Assert.Equal("drag", box.tag);
        Assert.Equal(Box, Points(box));
        Assert.Single(Engine.SceneObjects, go => go != null && go.name == "Objects");
    }

    [Fact]
    public void ALevelOpenedFreshIsRebuiltFromItsFile()
    {
        OpenLevelWithBox();
        // Only R is changed, so the saved fill is (0.5, 1, 1, 1). P writes it to the file.
        Run("click Button_color", "slide SliderR 0.5", "key P");
        // Reset clears the scene. load_level is set to false before Open, so the editor rebuilds
        // from the saved file rather than from kept objects.
        Engine.Reset();
        GBgame.load_level = false;
        Open("editor");
        RageSpline box = Shapes().Single();
        Assert.Equal("b", box.name);
        Assert.Equal("drag", box.tag);
        Assert.Equal(Box, Points(box));
        Assert.Equal(new Color(0.5f, 1f, 1f, 1f), box.GetFillColor1());
        // A box drawn after reloading gets the same fill, so the current colour is restored along
        // with the shape.
        Run("click Button_box", "drag 4 0 6 2");
        Assert.Equal(new Color(0.5f, 1f, 1f, 1f), Shapes().Single(s => s != box).GetFillColor1());
    }

    [Fact]
    public void ANewLevelIsNamedWithTheKeyboardAndAnEmptyNameIsRefused()
    {
        // No level name is set, so the editor opens on its naming keyboard.
        Open("editor");
        Assert.True(Shown("KeyboardGroup"));
        Assert.Equal("create level", Find<UnityEngine.UI.Text>("KeyboardTip").text);
        // OK with an empty name changes nothing: the keyboard stays, the name stays null, and P
        // does not leave the editor.
        Run("click KeyboardOK", "key P");
        Assert.True(Shown("KeyboardGroup"));
        Assert.Null(GB.LevelName);
        Assert.Equal("editor", Scene());
        Run("type first", "click KeyboardOK");
        Assert.Equal("first", GB.LevelName);
        Assert.False(Shown("KeyboardGroup"));
        // Accepting the name also turns off the camera blur.
        Assert.False(Camera.main.GetComponent<RapidBlurEffect>().enabled);
    }

    [Fact]
    public void RenameMovesTheFileAndThumbnailButNotOntoAnotherLevel()
    {
        GB.LevelName = "t";
        Open("editor");
        // Both files hold plain text, so a renamed file can be recognised by its content.
        File.WriteAllText(Level("t"), "level t");
        File.WriteAllText(Level("other"), "level other");
        Run("click Button_foto", "click Button_rename");
        Assert.Equal("rename level", Find<UnityEngine.UI.Text>("KeyboardTip").text);
        // A name that is already taken is refused: the keyboard stays open and "other" keeps its
        // content.
        Run("type other", "click KeyboardOK");
        Assert.True(Shown("KeyboardGroup"));
        Assert.Equal("level other", File.ReadAllText(Level("other")));
        // The next name typed, "u", is accepted. The level file and its thumbnail both move to the
        // new name, and neither old file remains.
        Run("type u", "click KeyboardOK");
        Assert.Equal("u", GB.LevelName);
        Assert.Equal("level t", File.ReadAllText(Level("u")));
        Assert.True(File.Exists(Level("u.jpg")));
        Assert.False(File.Exists(Level("t")) || File.Exists(Level("t.jpg")));
    }

    [Fact]
    public void DuplicateSavesTheShapesUnderTheNewNameWithACopyOfTheThumbnail()
    {
        OpenLevelWithBox();
        // Duplicate switches to the new name and copies the thumbnail byte for byte.
        Run("click Button_foto", "click Button_duplicate", "type copy", "click KeyboardOK");
        Assert.Equal("copy", GB.LevelName);
        Assert.Equal(File.ReadAllBytes(Level("t.jpg")), File.ReadAllBytes(Level("copy.jpg")));
        // After Reset, the editor opens on "copy" and loads the box from that file.
        Engine.Reset();
        Open("editor");
        Assert.Equal(Box, Points(Shapes().Single()));
    }

    [Fact]
    public void RemoveAsksAndOnYesDeletesTheFilesAndGoesBackToTheMenu()
    {
        OpenLevelWithBox();
        // Foto and P write both files, and Pause and Edit return to the editor before the removal
        // is asked for.
        Run("click Button_foto", "key P", "click Pause", "click Edit", "click Button_delete");
        Assert.Equal("Are you sure want to remove this level?", Find<UnityEngine.UI.Text>("PopupText").text);
        // PopupLeft answers no: the popup closes and both files are kept.
        Run("click PopupLeft");
        Assert.False(Shown("PopupMenu"));
        Assert.True(File.Exists(Level("t")) && File.Exists(Level("t.jpg")));
        // PopupRight answers yes: both files are deleted, the menu loads, and no shape is left.
        Run("click Button_delete", "click PopupRight");
        Assert.False(File.Exists(Level("t")) || File.Exists(Level("t.jpg")));
        Assert.Equal("menu", Scene());
        Assert.Empty(Shapes());
    }

    [Fact]
    public void TheUploadQuestionOnlyAsks()
    {
        OpenLevelWithBox();
        // The upload question offers no middle button. PopupRight only closes it and turns off the
        // blur, leaving the scene and the shape as they were.
        Run("click Button_upload");
        Assert.Equal("Are you sure want to upload this level?", Find<UnityEngine.UI.Text>("PopupText").text);
        Assert.False(Shown("PopupMiddle"));
        Run("click PopupRight");
        Assert.False(Shown("PopupMenu"));
        Assert.False(Camera.main.GetComponent<RapidBlurEffect>().enabled);
        Assert.Equal("editor", Scene());
        Assert.Single(Shapes());
    }

    [Fact]
    public void TheHelpPanelIsShownTheFirstTimeOnly()
    {
        GB.LevelName = "t";
        Open("editor");
        // The help panel shows on the first open. Once it is closed, a second Open in the same
        // test does not show it again.
        Assert.True(Shown("MenuHelpMobile"));
        Run("click CloseHelp");
        Assert.False(Shown("MenuHelpMobile"));
        Assert.False(Camera.main.GetComponent<RapidBlurEffect>().enabled);
        Open("editor");
        Assert.False(Shown("MenuHelpMobile"));
    }

    [Fact]
    public void PhysicButtonShowsAndHidesThePhysicsPanel()
    {
        OpenLevelWithBox();
        Assert.False(Shown("PhysicMenu"));
        // Each click of the physics button flips the panel.
        Run("click Button_physic");
        Assert.True(Shown("PhysicMenu"));
        Run("click Button_physic");
        Assert.False(Shown("PhysicMenu"));
    }

    [Fact]
    public void ExitGoesToTheMenuAndDestroysTheKeptObjects()
    {
        OpenLevelWithBox();
        // Exit loads the menu, and Objects and every shape are destroyed rather than carried
        // along.
        Run("click Button_exit");
        Assert.Equal("menu", Scene());
        Assert.DoesNotContain(Engine.SceneObjects, go => go != null && (go.name == "Objects" || go.GetComponent<RageSpline>() != null));
    }
}
