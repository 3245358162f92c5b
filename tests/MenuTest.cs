/*
 * Writes level files, thumbnails and a server folder under data, opens the menu scene, and checks
 * its level grids, its login panel and the routes into the editor and the game. TwoShapes is a
 * level packed the way the editor packs one, and AssertTwoShapesShown checks that the game rebuilt
 * it with its order, colours, handles and physics values. Tiles are found by their first Text, and
 * PathOf gives the row path that a Run click takes. The community test sets http_proxy to the
 * LevelServer listener before opening the menu, and clears both in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTest : EngineTest
{
    /// <summary>
    /// A 320 by 180 JPEG. Its width or height is checked later to show that a tile loaded its
    /// thumbnail.
    /// </summary>
    static readonly byte[] Thumbnail = new Texture2D(320, 180).EncodeToJPG();

    /// <summary>
    /// A level file as the editor writes it: a red triangle with a handle over a green one, on a blue
    /// background.
    /// </summary>
    static readonly byte[] TwoShapes = Pack(new SaveClass
    {
        b_col = new Vector3(0f, 0f, 0.5f),
        obj =
        {
            new objects_prop { t = "p", p = new Vector3(1f, 0f, 0f), s = new Vector2(1f, 1f), c = new Vector4(1f, 0f, 0f, 1f), g = 10, m = 2f, k = 1, l = 5,
                v = new[] { new RageSplinePoint(Vector3.zero, Vector3.zero, Vector3.zero, true), new RageSplinePoint(new Vector3(2f, 0f, 0f), new Vector3(-0.5f, 0f, 0f), new Vector3(0.5f, 0.5f, 0f), false), new RageSplinePoint(new Vector3(0f, 2f, 0f), Vector3.zero, Vector3.zero, true) } },
            new objects_prop { t = "b", p = new Vector3(0f, -3f, 0f), s = new Vector2(1f, 1f), c = new Vector4(0f, 1f, 0f, 1f), g = 10, i = 2,
                v = new[] { new RageSplinePoint(Vector3.zero, Vector3.zero, Vector3.zero, true), new RageSplinePoint(new Vector3(1f, 0f, 0f), Vector3.zero, Vector3.zero, true), new RageSplinePoint(new Vector3(0f, 1f, 0f), Vector3.zero, Vector3.zero, true) } },
        },
    });

    static byte[] Pack(SaveClass level)
    {
        // JSON, then UTF-8 bytes, then LZMA: the packing that EditorLevelTest reads back from a
        // saved level.
        return LZMAtools.CompressByteArrayToLZMAByteArray(Encoding.UTF8.GetBytes(JsonUtility.ToJson(level)));
    }

    /// <summary>
    /// The game scene shows the two shapes of TwoShapes, built as the editor builds them.
    /// </summary>
    static void AssertTwoShapesShown()
    {
        RageSpline[] shapes = GameObject.Find("Objects").GetComponentsInChildren<RageSpline>();
        // Shapes follow the order of obj, and each one's sortingOrder is its position in that
        // list.
        Assert.Equal(new[] { "p", "b" }, shapes.Select(r => r.name));
        Assert.Equal(new[] { 0, 1 }, shapes.Select(r => r.GetComponent<Renderer>().sortingOrder));
        Assert.Equal(new Color(1f, 0f, 0f, 1f), shapes[0].GetFillColor1());
        Assert.Equal(new Color(0f, 1f, 0f, 1f), shapes[1].GetFillColor1());
        // Local point (2,0,0) of "p", placed at (1,0,0) with scale 1, lands at world (3,0,0). Its
        // handle and its natural flag are kept as well.
        Assert.Equal(new Vector3(3f, 0f, 0f), shapes[0].transform.TransformPoint(shapes[0].spline.points[1].point));
        Assert.Equal(new Vector3(0.5f, 0.5f, 0f), shapes[0].spline.points[1].outCtrl);
        Assert.False(shapes[0].spline.points[1].natural);
        // Local point (0,1,0) of "b", placed at (0,-3,0), lands at world (0,-2,0).
        Assert.Equal(new Vector3(0f, -2f, 0f), shapes[1].transform.TransformPoint(shapes[1].spline.points[2].point));
        Assert.Equal((2f, 1, 2), (shapes[0].mass, shapes[0].rot, shapes[1].layer));
        // b_col becomes the camera background, with alpha 1.
        Assert.Equal(new Color(0f, 0f, 0.5f, 1f), Camera.main.backgroundColor);
    }

    static GameObject Tile(SelectLevel list, string shownName)
    {
        // Single throws when no tile, or more than one, shows this name.
        return list.Levels.Single(l => l.GetComponentsInChildren<Text>()[0].text == shownName);
    }

    static string PathOf(GameObject tile)
    {
        // Grandparent, parent and tile names, for example "Levels/str0/L1", as the click commands
        // expect.
        return tile.transform.parent.parent.name + "/" + tile.transform.parent.name + "/" + tile.name;
    }

    [Fact]
    public void EditorListPagesTheLevelFilesOpensOneInTheEditorAndIsReopenedOnReturn()
    {
        string levels = Path.Combine(data, "levels");
        Directory.CreateDirectory(levels);
        // Twelve one-byte files and my_hill make 13 levels. The first row, str0, holds 12 tiles
        // and str1 holds the last one.
        for (int i = 0; i < 12; i++)
        {
            File.WriteAllBytes(Path.Combine(levels, "level" + i), new byte[] { 1 });
        }
        File.WriteAllBytes(Path.Combine(levels, "my_hill"), EmptyLevel);
        File.WriteAllBytes(Path.Combine(levels, "my_hill.jpg"), Thumbnail);
        Open("menu");
        Run("click Editor");

        SelectLevel list = Find<SelectLevel>("Menu");
        Assert.Equal(13, list.Levels.Count);
        Assert.Equal(12, GameObject.Find("Canvas/SelectEditor/Content/Levels/str0").transform.childCount);
        Assert.Equal(1, GameObject.Find("Canvas/SelectEditor/Content/Levels/str1").transform.childCount);
        // Underscores in file names are shown as spaces.
        GameObject hill = Tile(list, "my hill");
        Assert.Equal(320, hill.GetComponentsInChildren<Image>()[1].sprite.texture.width);
        // A level without a ".jpg" file gets no thumbnail sprite.
        Assert.Null(Tile(list, "level0").GetComponentsInChildren<Image>()[1].sprite);

        // A tile opens its level in the editor in GameEditor mode, and the Loading object is gone
        // once the wait is over.
        Run("click " + PathOf(hill), "wait 0.2");
        Assert.Equal("editor", Scene());
        Assert.Equal("my_hill", GB.LevelName);
        Assert.Equal("GameEditor", GB.Perehod);
        Assert.Null(GameObject.Find("Loading"));

        // Leaving the editor returns to the editor list rather than the main menu, with all 13
        // levels listed again.
        Run("click Button_exit");
        Assert.Equal("menu", Scene());
        Assert.False(Find<SelectMenu>("Menu").MainScene.activeSelf);
        Assert.Equal("leveleditor", GB.LevelMenu);
        Assert.Equal(13, Find<SelectLevel>("Menu").Levels.Count);

        // Back reaches the main menu and leaves SelectEditor's animator in lev_sel.
        Run("click Back");
        Assert.Equal("main", SelectMenu.showMenu);
        Assert.True(GameObject.Find("MainScene").activeSelf);
        Assert.Equal("lev_sel", Find<Animator>("SelectEditor").lastState);
    }

    [Fact]
    public void CommunityAsksForALoginThenListsTheServersLevelsAndPlaysOneInCommunityMode()
    {
        string server = Path.Combine(data, "server");
        Directory.CreateDirectory(Path.Combine(server, "bob_b"));
        Directory.CreateDirectory(Path.Combine(server, "carol"));
        File.WriteAllBytes(Path.Combine(server, "bob_b", "steep_hill"), TwoShapes);
        File.WriteAllBytes(Path.Combine(server, "bob_b", "steep_hill.jpg"), Thumbnail);
        File.WriteAllBytes(Path.Combine(server, "carol", "flat"), new byte[] { 7, 7 });
        File.WriteAllBytes(Path.Combine(server, "carol", "flat.jpg"), Thumbnail);
        // flat is given an older write time, and the list below expects steep hill before it.
        File.SetLastWriteTimeUtc(Path.Combine(server, "carol", "flat"), new DateTime(2020, 1, 1));
        // Port 0 lets the system pick a free port, and LocalEndpoint reports it.
        TcpListener listener = LevelServer.Start(server, 0);
        try
        {
            Environment.SetEnvironmentVariable("http_proxy", "http://" + listener.LocalEndpoint);
            Open("menu");
            // With no GB.Login, Community only shows the login popup and builds no list.
            Run("click Community");
            Assert.Equal("You will not be able to use the online features, please login", Find<Text>("PopupText").text);
            Assert.Equal("okay", GameObject.Find("PopupMiddle").GetComponentInChildren<Text>().text);
            Assert.Null(GameObject.Find("SelectEditor"));

            GB.Login = "me";
            Run("click PopupMiddle", "click Community");
            SelectLevel list = Find<SelectLevel>("Menu");
            // The level comes from the file name and the user from the folder name, both shown
            // with spaces for underscores.
            Assert.Equal(new[] { "steep hill", "flat" }, list.Levels.Select(l => l.GetComponentsInChildren<Text>()[0].text));
            Assert.Equal(new[] { "bob b", "carol" }, list.Levels.Select(l => l.GetComponentsInChildren<Text>()[1].text));
            Assert.All(list.Levels, l => Assert.Equal(180, l.GetComponentsInChildren<Image>()[1].sprite.texture.height));

            // A download that fails leaves the list as it is.
            File.Move(Path.Combine(server, "carol", "flat"), Path.Combine(data, "flat"));
            // Tile L1 is flat, whose file is now gone. The click stays in the menu with LoadLevel
            // null and no Loading object left.
            Run("click Levels/str0/L1", "wait 0.2");
            Assert.Equal("menu", Scene());
            Assert.Null(GB.LoadLevel);
            Assert.Null(GameObject.Find("Loading"));
            File.Move(Path.Combine(data, "flat"), Path.Combine(server, "carol", "flat"));

            // L0 downloads steep_hill. LoadLevel holds exactly the served bytes, LevUser takes the
            // shown form with a space, and LevelName keeps the underscore.
            Run("click Levels/str0/L0", "wait 0.2");
            Assert.Equal("game", Scene());
            Assert.Equal(TwoShapes, GB.LoadLevel);
            Assert.Equal("bob b", GB.LevUser);
            Assert.Equal("steep_hill", GB.LevelName);
            Assert.Equal("community", GB.Perehod);
            Assert.Null(GameObject.Find("Loading"));
            AssertTwoShapesShown();

            // RestartComm rebuilds the same two shapes. ExitComm destroys Objects and reopens the
            // community list with both levels.
            Run("click Pause", "click RestartComm");
            AssertTwoShapesShown();
            Run("click Pause", "click ExitComm");
            Assert.Equal("menu", Scene());
            Assert.Null(GameObject.Find("Objects"));
            Assert.Equal("community", GB.LevelMenu);
            Assert.Equal(2, Find<SelectLevel>("Menu").Levels.Count);
        }
        finally
        {
            Environment.SetEnvironmentVariable("http_proxy", null);
            listener.Stop();
        }
    }

    [Fact]
    public void LoginStateIsShownAndSavedOptionsStaysAndCreateOpensANewLevel()
    {
        // camera -12 and login sam are stored so that logging out can be checked to keep the one
        // and clear the other.
        File.WriteAllText(Path.Combine(data, "settings"), "{\"camera\":-12,\"help_editor\":1,\"login\":\"sam\"}");
        Open("menu");
        // The login panel turns on the blur on character and sets keyboard_tip. CreateAccount
        // switches to Register.
        Run("click LoginButton");
        Assert.True(GameObject.Find("Login").activeSelf);
        Assert.True(Find<RapidBlurEffect>("character").enabled);
        Assert.Equal("login", GB.keyboard_tip);
        Run("click CreateAccount");
        Assert.True(GameObject.Find("Register").activeSelf);
        Assert.Equal("register", GB.keyboard_tip);

        // With a stored login, LoginButton_show greets the user and hides both account buttons.
        Run("send Menu LoginButton_show");
        Assert.Equal("sam", Find<Text>("Welcome").text);
        Assert.Null(GameObject.Find("LoginButton"));
        Assert.Null(GameObject.Find("CreateAccount"));

        Run("click Logout");
        Assert.Null(GameObject.Find("Welcome"));
        Assert.NotNull(GameObject.Find("LoginButton"));
        SettingsClass saved = JsonUtility.FromJson<SettingsClass>(File.ReadAllText(Path.Combine(data, "settings")));
        Assert.True(string.IsNullOrEmpty(saved.login));
        Assert.Equal(-12f, saved.camera);

        // Options asks for a scene 'Demo'. The log names it, and the menu stays loaded.
        Assert.Contains("Scene 'Demo'", Output("click Options"));
        Assert.Equal("menu", Scene());

        // Create opens the editor with no level name and its naming keyboard on.
        Run("click Create");
        Assert.Equal("editor", Scene());
        Assert.Null(GB.LevelName);
        Assert.Equal("create level", GB.keyboard_tip);
        Assert.NotNull(GameObject.Find("KeyboardGroup"));
    }

    [Fact]
    public void PlayGridHasATileForEachLocalLevelThatStartsTheGame()
    {
        Directory.CreateDirectory(Path.Combine(data, "levels"));
        File.WriteAllBytes(Path.Combine(data, "levels", "only_one"), TwoShapes);
        File.WriteAllBytes(Path.Combine(data, "levels", "only_one.jpg"), Thumbnail);
        Open("menu");
        SelectLevelCommunity grid = Find<SelectLevelCommunity>("CommunityLevels");
        // This grid shows the file name with its underscore as it is.
        Assert.Equal("only_one", grid.Levels.Single().GetComponentInChildren<Text>().text);
        Assert.Equal("str0", grid.Levels[0].transform.parent.name);
        // Left without a pick and built again, the grid's rows hold its tiles alone.
        Run("click Create", "click Button_exit", "click Back");
        Assert.Equal("menu", Scene());
        // After the round trip the grid holds one row, whose n lists only tile 0.
        Assert.Equal(new[] { 0 }, SelectLevelCommunity.d_levels.lev.Single().n);

        // The route a community level leaves behind: the grid's local level is played all the same.
        GB.Perehod = "community";
        GB.LoadLevel = EmptyLevel;
        // Even with a community route and a community level's bytes still set, this tile plays the
        // local file. Pause then opens the plain PauseMenu rather than a community one.
        Run("click CommunityContent/str0/L0");
        Assert.Equal("game", Scene());
        Assert.Equal("only_one", GB.LevelName);
        AssertTwoShapesShown();
        Run("click Pause");
        Assert.True(Find<GameUI>("GameUI").PauseMenu.activeSelf);
        Run("click Exit");
        Assert.Equal("menu", Scene());
    }
}
