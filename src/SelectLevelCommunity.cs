/*
 * Lists level files from the persistent "levels" folder when the component starts. It uses the
 * same paged grid layout and d_levels row bookkeeping as SelectLevel, but with its own static data
 * and with page containers parented to content. Clicking a button stores the name in GB and loads
 * the game scene directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class SelectLevelCommunity : MonoBehaviour
{
	/// <summary>
	/// This static is separate from SelectLevel.d_levels and is cleared when a level is chosen and
	/// when the list is built again.
	/// </summary>
	public static data_levels d_levels = new data_levels();
    public GameObject content;
    public List<GameObject> Levels = new List<GameObject>();
    public List<GameObject> str = new List<GameObject>();
    int count = 0;
    int count_r = 0;
    int n_scr = 0;
    public int NumberLevel;
    public int NumberRow;
    Vector2 Pos;
    public Vector2 PosStart;
    public Vector2 WeightHeight;
    List<string> LevelName = new List<string>();
    int select_lev_x = 0;
    int select_lev_y = 0;
    int level_sdv = 0;
    int Levels_pos = 0;
    int i_lev = 0;

    public void GoLevel(string levName)
    {
        GB.Perehod = "GameEditor";
        GB.LevelName = levName;
        d_levels.lev.Clear();
        SceneManager.LoadScene("game");
    }
    /// <summary>
    /// Crops the downloaded texture to a fixed 320 by 180 rectangle from its bottom-left corner
    /// instead of using its full size.
    /// </summary>
    IEnumerator loadImage(Image obj, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        
        Sprite load_spr = Sprite.Create(www.texture, new Rect(0, 0, 320, 180), new Vector2(0.5f, 0.5f));
        obj.sprite = load_spr;
        
    }
    /// <summary>
    /// Requires LevelName[count], str[n_scr] and d_levels.lev[i_lev] to exist before the call;
    /// LoadLevels prepares them.
    /// </summary>
    public void CreateObject(string prefabName)
    {
        Levels.Add(Instantiate(Resources.Load(prefabName)) as GameObject);
        RectTransform L_obj_rect = Levels[count].GetComponent<RectTransform>();
        Levels[count].name = "L" + count;
        Levels[count].transform.SetParent(str[n_scr].transform);
        L_obj_rect.anchoredPosition3D = new Vector3(Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);
        Levels[count].transform.localScale = new Vector3(1, 1, 1);

        Text[] LevelText = Levels[count].transform.GetComponentsInChildren<Text>();
        LevelText[0].text = LevelName[count];

        Button but = Levels[count].GetComponent<Button>();
        // The listener reads the label's text at click time. The label holds the raw file name, so
        // GoLevel receives it unchanged.
        but.onClick.AddListener(() =>
        {
            GoLevel(LevelText[0].text);
        });
        Image[] im = Levels[count].transform.GetComponentsInChildren<Image>();

        count_r++;
        d_levels.lev[i_lev].n.Add(count);
        count++;
        if (count_r == NumberRow)
        {
            Pos.x = PosStart.x;
            Pos.y -= WeightHeight.y;
            print(count + "= " + Pos.x);
            i_lev++;
            d_levels.lev.Add(new lev_prop());
            count_r = 0;

        }
        else
        {
            Pos.x += WeightHeight.x;
        }

        // Here pages break after every NumberLevel buttons whatever the menu mode, for example at
        // counts 6 and 12 when NumberLevel is 6.
        if (count == (NumberLevel) * (n_scr + 1))
        {
            Pos = PosStart;
            n_scr++;
            str.Add(Instantiate(Resources.Load("Sprites/LevelStr")) as GameObject);
            str[n_scr].transform.SetParent(content.transform);
            str[n_scr].name = "str" + n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);
        }
    }
    /// <summary>
    /// Clears d_levels and opens its first row; the button lists and counters are not reset here.
    /// </summary>
    void LoadLevels()
    {
        d_levels.lev.Clear();
        d_levels.lev.Add(new lev_prop());
        GB.LevelName = "111";

        Pos = PosStart;
        str.Add(Instantiate(Resources.Load("Sprites/LevelStr")) as GameObject);
        str[n_scr].transform.SetParent(content.transform);
        str[n_scr].name = "str" + n_scr;
        str[n_scr].transform.localScale = new Vector3(1, 1, 1);

        var dirs = Directory.GetFiles(Application.persistentDataPath + "/levels");
        foreach (string file in dirs)
        {
            string checkname = Path.GetFileName(file);
            // Names without a dot are taken as levels, which leaves out .jpg files and any other
            // file with an extension.
            if (!checkname.Contains("."))
            {
                LevelName.Add(Path.GetFileName(file));
                CreateObject("Sprites/LevelSelect");
            }
        }

    }
    /// <summary>
    /// Maps the (column, row) selection through d_levels to a button index and restores that
    /// button's scale.
    /// </summary>
    void scale_norm()
    {
        int nn = d_levels.lev[select_lev_y].n[select_lev_x];
        Levels[nn].transform.localScale = new Vector3(1, 1, 1);

    }
    void scale_icon()
    {
        int nn = d_levels.lev[select_lev_y].n[select_lev_x];
        Levels[nn].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        Levels[nn].SendMessage("Shake");
    }
    void Start()
    {
        LoadLevels();
    }
    void Update()
    {
	    
    }

}
