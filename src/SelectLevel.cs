/*
 * Builds the level-select grid from one of two sources, chosen by GB.LevelMenu: level files in the
 * persistent "levels" folder, or a list fetched from the level server. LoadLevels clears the old
 * grid through RemoveLevels, creates the first page container and feeds names to CreateObject.
 * CreateObject places one button per name, records its grid cell in the static d_levels rows and
 * advances the layout cursor. Clicking a button goes through GoLevel, which writes the choice into
 * GB and spawns the loading canvas. The fade and scene-loading coroutines are separate helpers for
 * switching to the editor scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Shape that JsonUtility fills from the server's level list; the array field name has to match the
/// key in the JSON text.
/// </summary>
[System.Serializable]
public class JSON_levels
{
	public LevPar[] par;
}
public class SelectLevel : MonoBehaviour
{
	/// <summary>
	/// Rows of button indices: row k holds the Levels indices laid out in grid row k, which lets
	/// scale_norm and scale_icon turn a (column, row) selection into a button. Rows keep counting
	/// across pages.
	/// </summary>
	public static data_levels d_levels = new data_levels();
    public static JSON_levels LevJSON = new JSON_levels();
    public GameObject content;
    public GameObject levs;
    public List<GameObject> Levels = new List<GameObject>();
    public List<GameObject> str = new List<GameObject>();
    /// <summary>
    /// Index of the next button. Levels, LevelName and, for community lists, LevelUser are all
    /// indexed by it, so a name must be added before CreateObject is called.
    /// </summary>
    int count = 0;
    /// <summary>
    /// Buttons placed in the current grid row; it goes back to zero when it reaches NumberRow.
    /// </summary>
    int count_r = 0;
    /// <summary>
    /// Index of the current page container in str.
    /// </summary>
    int n_scr = 0;
    public int NumberLevel;
    public int NumberRow;
    /// <summary>
    /// Layout cursor. A button is placed at Pos plus one WeightHeight step, so the first button
    /// sits one cell away from PosStart.
    /// </summary>
    Vector2 Pos;
    public Vector2 PosStart;
    public Vector2 WeightHeight;
    List<string> LevelName = new List<string>();
    List<string> LevelUser = new List<string>();
    public int select_lev_x = 0;
    public int select_lev_y = 0;
    public int level_sdv = 0;
    int Levels_pos = 0;
    /// <summary>
    /// Index of the d_levels row currently being filled.
    /// </summary>
    int i_lev = 0;
    bool LOAD = false;
    public Image Loading;
    float Fade_a = 0;

    /// <summary>
    /// Each call darkens the Loading image by 0.1 alpha. Fadein schedules ten of these calls, and
    /// the tenth pushes alpha past 0.99 and starts loading the editor scene.
    /// </summary>
    void FadeinT()
    {
        Fade_a += 0.1f;
        Loading.color = new Color(0, 0, 0, Fade_a);
        print("a " + Fade_a);

        if(Fade_a > 0.99f)
        {
            StartCoroutine(AsynchronousLoad("editor"));
        }
    }


    void Fadein()
    {
        // Calls land from 0.02 s to 0.2 s, so the screen goes black over about a fifth of a
        // second.
        for (int f = 1; f < 11; f++)
        {
            Invoke("FadeinT", 0.02f * f);
        }
    }
 
    /// <summary>
    /// Keeps the new scene from activating until Unity reports progress 0.9, its
    /// loaded-but-not-activated point, and then lets it switch in.
    /// </summary>
    IEnumerator AsynchronousLoad(string scene)
    {
        yield return null;
        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            // [0, 0.9] > [0, 1]
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            // For example, progress 0.45 maps to 0.5 and is logged as 50%.
            Debug.Log("Loading progress: " + (progress * 100) + "%");

            // Loading completed
            if (ao.progress == 0.9f)
            {
                Debug.Log("Press a key to start");
                ao.allowSceneActivation = true;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Reports the load in two halves: the loading phase maps to 0–50%, and after activation is
    /// allowed the figure eases toward 100% by 5% of the remaining gap each frame.
    /// </summary>
    IEnumerator LoadNewScene()
    {
        // Start an asynchronous operation to load the scene that was passed to the LoadNewScene coroutine.
        AsyncOperation async = SceneManager.LoadSceneAsync("editor", LoadSceneMode.Single);
        // While the asynchronous operation to load the new scene is not yet complete, continue waiting until it's done.
        while (async.progress < 0.9f)
        {
            // For example, progress 0.45 gives 0.5*0.45/0.9 = 0.25, printed as 25.
            float tmp = 0.5f * async.progress / 0.9f;
            print("<Loading Map : " + "editor" + " : " + (100 * tmp).ToString("F0") + ">");
        }
        // When the load is close to completion, enable scene activation
        async.allowSceneActivation = true;
        float tt = 0.5f;
        while (!async.isDone)
        {
            //while we wait for it to complete each frame, refer to this coroutine on the next frame.
            yield return null;
            // Starting from 0.5, the figure goes 0.525, then about 0.549, approaching 1 without
            // reaching it.
            tt = Mathf.Lerp(tt, 1, 0.05f);
            print("<Loading Map : " + "editor" + " : " + (100 * tt).ToString("F0") + ">");
        }
        print("<Loading Complete : " + "editor" + " : " + (100).ToString("F0") + ">");
        SceneManager.LoadSceneAsync("editor");
    }
    /// <summary>
    /// Downloads a community level's bytes into GB.LoadLevel, marks the return route as "community"
    /// and shows the loading canvas, which takes over from here; a failed download only logs its error.
    /// </summary>
    IEnumerator loadLevelURL(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("ERROR: " + www.error);
            yield break;
        }

        GB.LoadLevel = www.bytes;
        GB.Perehod = "community";
        d_levels.lev.Clear();
        GameObject loadingPrefab = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
        Instantiate(loadingPrefab, loadingPrefab.transform.position, loadingPrefab.transform.rotation);

    }
    /// <summary>
    /// In community mode nn is the button's index into LevelUser, so the author shown on that level
    /// is stored with underscores turned into spaces before the download. Other modes set the
    /// "GameEditor" route and the name, then go straight to the loading canvas.
    /// </summary>
    public void GoLevel(string levName, int nn)
    {
        if(GB.LevelMenu == "community")
        {
            string t = Regex.Replace(LevelUser[nn], "_", " ");
            GB.LevUser = t;

            GB.LevelName = levName;
            StartCoroutine(loadLevelURL("http://levels.example/game/lev/" + levName));
        }
        else
        {
            GB.Perehod = "GameEditor";
            GB.LevelName = levName;
            d_levels.lev.Clear();
            GameObject loadingPrefab = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
            Instantiate(loadingPrefab, loadingPrefab.transform.position, loadingPrefab.transform.rotation);

        }
    }

    /// <summary>
    /// sdv is sent to the server as the s query value, and the list is requested by date in
    /// descending order. Each returned entry adds a name and an author and then a button, which
    /// keeps the name lists in step with count.
    /// </summary>
    IEnumerator get_lev_data(int sdv)
    {
        string url = "http://levels.example/game/get_lev_data.php?t=levels&c=date&n=DESC&s=" + sdv;
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            // FromJsonOverwrite reuses the static LevJSON, replacing par with the newly received
            // array.
            JsonUtility.FromJsonOverwrite(www.text, LevJSON);
            foreach (LevPar item in LevJSON.par)
            {
                LevelName.Add(item.name);
                LevelUser.Add(item.user);
                CreateObject("Sprites/LevelSelect");
            }
            LOAD = false;

        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
    }
    IEnumerator loadImage(Image obj, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // Sprite covers the whole downloaded texture with a centred pivot. Each read of
        // www.texture makes a new texture, so it is read once.
        Texture2D tex = www.texture;
        Sprite load_spr = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        obj.sprite = load_spr;

    }
    IEnumerator loadImageURL(Image obj, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        Texture2D tex = www.texture;
        // Unlike loadImage, this sprite's pivot is the bottom-left corner.
        obj.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));

    }

    /// <summary>
    /// Requires str[n_scr] and d_levels.lev[i_lev] to exist and LevelName[count] to be filled;
    /// LoadLevels sets up the first two.
    /// </summary>
    public void CreateObject(string prefabName)
    {
        Levels.Add(Instantiate(Resources.Load(prefabName)) as GameObject);
        RectTransform L_obj_rect = Levels[count].GetComponent<RectTransform>();
        Levels[count].name = "L" + count;
        Levels[count].transform.SetParent(str[n_scr].transform);
        // With NumberRow 3, PosStart (0,0) and WeightHeight (100,80), buttons 0–2 land at x 100,
        // 200 and 300 with y 80. The third fills the row, so Pos moves to (0,-80) and button 3
        // lands at (100,0).
        L_obj_rect.anchoredPosition3D = new Vector3(Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);
        Levels[count].transform.localScale = new Vector3(1, 1, 1);

        Text[] LevelText = Levels[count].transform.GetComponentsInChildren<Text>();

        // Underscores in the stored name are shown as spaces; the raw name is kept for loading.
        string t = Regex.Replace(LevelName[count], "_", " ");
        LevelText[0].text = t;

        // Copies of the name and index are captured so that each button's listener keeps its own
        // level, since count moves on after this call.
        string name_old = LevelName[count];
        int sav_count = count;
        Button but = Levels[count].GetComponent<Button>();
        but.onClick.AddListener(() =>
        {
            GoLevel(name_old, sav_count);
        });

        Image[] im = Levels[count].transform.GetComponentsInChildren<Image>();

        // Editor buttons drop their label 14 units and, when a .jpg of the same name exists, show
        // it in their second Image.
        if (GB.LevelMenu == "leveleditor")
        {
            LevelText[0].gameObject.transform.localPosition = new Vector3(LevelText[0].gameObject.transform.localPosition.x, LevelText[0].gameObject.transform.localPosition.y - 14, LevelText[0].gameObject.transform.localPosition.z);
            if (File.Exists(Application.persistentDataPath + "/levels/" + LevelName[count] + ".jpg"))
            {
                StartCoroutine(loadImage(im[1], "file://" + Application.persistentDataPath + "/levels/" + LevelName[count] + ".jpg"));
            }
        }
        // Community buttons show the author in their second Text and fetch their thumbnail from
        // the server.
        if (GB.LevelMenu == "community")
        {
            string t1 = Regex.Replace(LevelUser[count], "_", " ");
            LevelText[1].text = t1;
            StartCoroutine(loadImageURL(im[1], "http://levels.example/game/lev_im/" + LevelName[count] + ".jpg"));

        }

        count_r++;
        d_levels.lev[i_lev].n.Add(count);
        count++;
        // A new d_levels row is opened as soon as one fills, so after a full row the last row
        // stays empty until the next button arrives.
        if (count_r == NumberRow)
        {
            Pos.x = PosStart.x;
            Pos.y -= WeightHeight.y;
            i_lev++;
            d_levels.lev.Add(new lev_prop());
            count_r = 0;

        }
        else
        {
            Pos.x += WeightHeight.x;
        }

        // Community lists stay on a single page container. Other lists start a new page, with the
        // cursor back at PosStart, after every NumberLevel buttons; with NumberLevel 6 that
        // happens at counts 6, 12 and 18.
        if (GB.LevelMenu != "community")
        {
            if (count == (NumberLevel) * (n_scr + 1))
            {
                Pos = PosStart;
                n_scr++;
                str.Add(Instantiate(Resources.Load("Sprites/LevelStr")) as GameObject);
                str[n_scr].transform.parent = levs.transform;
                str[n_scr].name = "str" + n_scr;
                str[n_scr].transform.localScale = new Vector3(1, 1, 1);
                print(count + "+ " + Pos.x);
            }
        }

    }

    /// <summary>
    /// GetComponentsInChildren includes levs itself, so objects named "Levels" are kept and every
    /// other descendant is destroyed. The counters and cursor return to their start, so the next
    /// CreateObject uses index 0.
    /// </summary>
    public void RemoveLevels()
    {
        Transform[] children = levs.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in children)
        {
            if (child.name != "Levels")
            {
                Destroy(child.gameObject);
            }
        }
        Levels.Clear();
        str.Clear();
        LevelName.Clear();
        LevelUser.Clear();
        n_scr = 0;
        count = 0;
        count_r = 0;
        level_sdv = 0;
        select_lev_x = 0;
        select_lev_y = 0;
        Pos = PosStart;
        i_lev = 0;
        d_levels.lev.Clear();
    }

    /// <summary>
    /// Tells content to run StartPage and, for editor lists, records the container's y position in
    /// Levels_pos.
    /// </summary>
    public void LoadPage()
    {
        content.SendMessage("StartPage");
        
        if (GB.LevelMenu == "leveleditor")
        {
            Levels_pos = (int)levs.transform.localPosition.y;
            print("ffff " + levs.transform.localPosition.y);
        }
    }

    public void LoadLevels()
    {
        print("LLLLL");
        RemoveLevels();
        if (GB.LevelMenu == "community")
        {
            // StartCoroutine runs get_lev_data at once up to its first yield, so the d_levels row
            // and page container below are in place before the response creates any button.
            StartCoroutine(get_lev_data(0));
            d_levels.lev.Add(new lev_prop());
            Pos = PosStart;
            str.Add(Instantiate(Resources.Load("Sprites/LevelStr")) as GameObject);
            str[n_scr].transform.SetParent(levs.transform);
            str[n_scr].name = "str" + n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);

        }
        if (GB.LevelMenu == "leveleditor")
        {
            d_levels.lev.Add(new lev_prop());
            GB.LevelName = "111";

            Pos = PosStart;
            str.Add(Instantiate(Resources.Load("Sprites/LevelStr")) as GameObject);
            str[n_scr].transform.SetParent(levs.transform);
            str[n_scr].transform.position = levs.transform.position;
            str[n_scr].name = "str" + n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);

            // Only names without a dot count as levels, which leaves out the .jpg thumbnails saved
            // beside them.
            var dirs = Directory.GetFiles(Application.persistentDataPath + "/levels");
            foreach (string file in dirs)
            {
                string checkname = Path.GetFileName(file);
                if(!checkname.Contains("."))
                {
                    LevelName.Add(Path.GetFileName(file));
                    CreateObject("Sprites/LevelSelect");
                }
            }
        }
        // The community list may still be downloading when LoadPage runs.
        Invoke("LoadPage", 0.1f);

    }
    void scale_norm()
    {
        // select_lev_y picks the d_levels row and select_lev_x the column, giving the button
        // index. scale_icon enlarges that button by 10% and sends it Shake, and scale_norm
        // restores its scale.
        int nn = d_levels.lev[select_lev_y].n[select_lev_x];
        Levels[nn].transform.localScale = new Vector3(1, 1, 1);

    }
    void scale_icon()
    {
        int nn = d_levels.lev[select_lev_y].n[select_lev_x];
        Levels[nn].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        Levels[nn].SendMessage("Shake");
    }
    void Update()
    {
	    
    }

}
