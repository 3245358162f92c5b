/*
 * Runs the in-game HUD: a run timer, the pause, finish and death panels, scene exits, and ads.
 * Start builds the banner, then gathers every menu button into one name-keyed dictionary and wires
 * its click handler. Pause and Finish_level choose a panel from GB.Perehod and from whether
 * GB.Login equals GB.LevUser. Time.timeScale at 0 is the paused flag. Every exit first runs
 * ExitReset, which hides the banner and saves the camera depth to the settings file, then loads
 * another scene. GB.ads decides, both here and at scene start, whether an interstitial or the
 * banner is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using System.IO;

public class GameUI : MonoBehaviour
{
    public GameObject PauseCommunityMenu;
    public GameObject PauseCommunityMenuLogin;
    public GameObject PauseMenu;
    public GameObject FinishMenu;
    public GameObject FinishMenuCommunity;
    public GameObject ControlButtons;
    public GameObject Dead;

    public Text Times;
    public Text TimesEnd;
    public Text TextDead;
    bool FinishLevel;

    /// <summary>
    /// Static, so it outlives scene loads. ExitReset overwrites it from the file before each save,
    /// so the settings already on disk are kept.
    /// </summary>
    public static SettingsClass SettingsJSON = new SettingsClass();
    public GameObject HelpButton;
    public GameObject GameMenu;

    /// <summary>
    /// Set by Pause and Finish_level to name the open panel. Being static, the last value is still
    /// there when the scene reloads.
    /// </summary>
    public static string showMenu = "pause";
    public Button[] MainButtons;
    public Button[] PauseButtons;
    public Button[] PauseCommunityButtons;
    public Button[] PauseCommunityButtonsLog;
    public Button[] FinishButtons;
    public Button[] FinishButtonsCommunity;
    /// <summary>
    /// Index into whichever button array the three button helpers get. Finish_level resets it to 0.
    /// </summary>
    int select_button_menu = 0;
    

    BannerView bannerView;
    InterstitialAd interstitial;
    float timer;
    /// <summary>
    /// Start fills this from all six arrays. Dictionary.Add throws on a repeated key, so button
    /// names must be unique across every menu.
    /// </summary>
    Dictionary<string, Button> b = new Dictionary<string, Button>();

    void InitBanner()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID";
        // Random.Range with int bounds excludes the upper one, so this yields 1 or 2, picking each
        // banner shape about half the time.
        if (UnityEngine.Random.Range(1, 3) == 1)
        {
           
            // Create a banner at the top of the screen.
            bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        }
        else
        {
            float kx = Screen.currentResolution.width / 1000.0f;
            float ky = Screen.currentResolution.height / 1000.0f;
            // Each factor is rounded to a whole number first. For a 1920x1080 screen, kx 1.92
            // rounds to 2 and ky 1.08 rounds to 1, giving a 960x50 banner.
            AdSize myAdSize = new AdSize(480 * Mathf.RoundToInt(kx), 50 * Mathf.RoundToInt(ky));
            bannerView = new BannerView(adUnitId, myAdSize, AdPosition.Top);
        }
        
        // When GB.ads is 1 only the interstitial is loaded. Otherwise the banner is loaded and
        // kept hidden until RequestBanner shows it.
        if (GB.ads == 1) 
        {
            InitInterstitial();
        }
        else
        { 
            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder()
              .Build();

            // Load the banner with the request.
            bannerView.LoadAd(request);
            bannerView.Hide();

        }
    }
    void RequestBanner()
    {
        bannerView.Show();
    }
    // Every load of this scene builds a new banner, so the old one goes with its scene.
    void OnDestroy()
    {
        bannerView.Destroy();
    }

    void InitInterstitial()
    {
        print("INIT SHOW");
         string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID";
            // Initialize an InterstitialAd.
            interstitial = new InterstitialAd(adUnitId);
            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder()
                .Build();
            // Load the interstitial with the request.
            interstitial.LoadAd(request);

    }
    void RequestInterstitial()
    {
        // An interstitial still loading is skipped and nothing is shown for this call.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    void Pause()
    {
        Camera.main.GetComponent<RapidBlurEffect>().enabled = true;
        if (GB.Perehod == "GameEditor")
        {
            showMenu = "pause";
            PauseMenu.SetActive(true);
            togglePause();
        }
        // The three branches exclude each other, so togglePause runs at most once per press.
        if (GB.Perehod == "community" && GB.Login != GB.LevUser)
        {
            showMenu = "pauseCommunity";
            PauseCommunityMenu.SetActive(true);
            
            togglePause();
        }
        if (GB.Perehod == "community" && GB.Login == GB.LevUser)
        {
            showMenu = "pauseCommunityLog";
            PauseCommunityMenuLogin.SetActive(true);
            togglePause();
            print("OPEN");
        }
    }

    /// <summary>
    /// Returns the new paused state. Pausing only freezes time, and the caller opens its own panel.
    /// Resuming hides all three pause panels and the blur, whichever one was open.
    /// </summary>
    bool togglePause()
    {
        if (Time.timeScale == 0f)
        {
            Camera.main.GetComponent<RapidBlurEffect>().enabled = false;
            PauseMenu.SetActive(false);
            PauseCommunityMenu.SetActive(false);

            PauseCommunityMenuLogin.SetActive(false);

            Time.timeScale = 1f;
            return false;
        }
        else
        {
            Time.timeScale = 0f;
            return true;
        }
    }
    /// <summary>
    /// Uses the same ad choice as Finish_level but leaves the GB.ads count unchanged.
    /// </summary>
    public void DeadShow()
    {
        GB.dead = true;
        Dead.SetActive(true);
        if (GB.ads == 1)
        {
            RequestInterstitial();
        }
        else
        { 
            RequestBanner();
        }
    }
    void Resume()
    {
        togglePause();
    }
    void Awake()
    {
        print("ccc " + Camera.main.transform.localPosition);
    }
    /// <summary>
    /// ReadAllText throws if the settings file is missing, so it must already exist. The camera's
    /// local z is saved as the zoom, so the next scene starts at the same distance.
    /// </summary>
    void ExitReset()
    {
        bannerView.Hide();
        GB.dead = false;
        //setting camera zoom
        string result = File.ReadAllText(Application.persistentDataPath + "/settings");
        JsonUtility.FromJsonOverwrite(result, SettingsJSON);
        GB.CameraZoom = Camera.main.transform.localPosition.z;
        SettingsJSON.camera = GB.CameraZoom;
        string json = JsonUtility.ToJson(SettingsJSON);
        File.WriteAllText(Application.persistentDataPath + "/settings", json);
    }
    public void Restart()
    {
        ExitReset();
        print("RESTART");
		FinishCollision.fin = false;
        // timeScale is global and stays at 0 after a pause. Without this reset, the loaded scene
        // would start frozen.
        Time.timeScale = 1f;

        // SendMessage reaches only components on this same GameObject.
        SendMessage("DeleteBlood");
        SceneManager.LoadScene("game");
    }
    void Edit()
    {

        ExitReset();
        SendMessage("DeleteBlood");
        FinishCollision.fin = false;
        Time.timeScale = 1f;
        SceneManager.LoadScene("editor");
    }
    void Exit()
    {
        ExitReset();
        GBgame.load_level = false;
        // Unlike Restart and Edit, Exit sends DeleteStatic and clears the level name and load flag
        // before returning to the menu.
        SendMessage("DeleteStatic");
        FinishCollision.fin = false;
        GB.LevelName = null;
        Time.timeScale = 1f;
        SceneManager.LoadScene("menu");
    }
    void Delete()
    {
        ExitReset();
        // Only asks for confirmation. The array is passed as one argument to show_popup, and no
        // scene is loaded here.
        SendMessage("show_popup", new object[] { "Are you sure want to remove level from community?", "no",string.Empty, "yes" });
        
    }
    public void Finish_level()
    {
        showMenu = "finish";
        // Trace of the count: it runs 1, 2 … 10, then 11 is reset to 0 and becomes 1 again. So one
        // finish in eleven reaches the interstitial branch. After the finish that leaves the count
        // at 1, the next scene's InitBanner loads the interstitial for the following finish.
        if (GB.ads > 10)
        {
            GB.ads = 0;
        }

        if (GB.ads == 1) 
        {
            RequestInterstitial();
        }
        else
        { 
            RequestBanner();
        }

        GB.ads += 1;

        Camera.main.GetComponent<RapidBlurEffect>().enabled = true;

        if (GB.Perehod == "community")
        {
           
            showMenu = "finishCommunity";
            FinishMenuCommunity.SetActive(true);
           
        }
        if (GB.Perehod == "GameEditor")
        {
            FinishMenu.SetActive(true);
        }
        // Stops the timer in Update, so TimesEnd keeps the final time.
        FinishLevel = true;
        TimesEnd.text = Times.text;
        ControlButtons.SetActive(false);
        select_button_menu = 0;
    }
    // Use this for initialization
    void Start()
    {
        // Must come first, because every ad call and ExitReset use bannerView.
        InitBanner();
        
        print("showMenu" + showMenu);
        
        foreach (Button b1 in MainButtons)
        {
            b.Add(b1.name, b1);
        }
        foreach (Button b1 in PauseButtons)
        {
            b.Add(b1.name, b1);
        }
        foreach (Button b1 in PauseCommunityButtons)
        {
            b.Add(b1.name, b1);
        }

        foreach (Button b1 in PauseCommunityButtonsLog)
        {
            b.Add(b1.name, b1);
        }

        foreach (Button b1 in FinishButtons)
        {
            b.Add(b1.name, b1);
        }
        foreach (Button b1 in FinishButtonsCommunity)
        {
            b.Add(b1.name, b1);
        }

        #region Controls
        // A name not found throws KeyNotFoundException and the handlers after it are never wired.
        // Each panel has its own copies of the shared actions, all bound to the same methods.
        b["Pause"].onClick.AddListener(Pause);
            b["Resume"].onClick.AddListener(Resume);
            b["Restart"].onClick.AddListener(Restart);
            b["Edit"].onClick.AddListener(Edit);
            b["Exit"].onClick.AddListener(Exit);

            b["RestartF"].onClick.AddListener(Restart);
            b["EditF"].onClick.AddListener(Edit);
            b["ExitF"].onClick.AddListener(Exit);

            b["RestartFComm"].onClick.AddListener(Restart);
            b["ExitFComm"].onClick.AddListener(Exit);

            b["ResumeComm"].onClick.AddListener(Resume);
            b["RestartComm"].onClick.AddListener(Restart);
            b["ExitComm"].onClick.AddListener(Exit);

            b["ResumeCommLog"].onClick.AddListener(Resume);
            b["RestartCommLog"].onClick.AddListener(Restart);
            b["DeleteCommLog"].onClick.AddListener(Delete);
            b["ExitCommLog"].onClick.AddListener(Exit);
            #endregion
        
    }
    void trask_button(Button[] PauseButtonsSC)
    {
        // All three helpers act on the element at select_button_menu, which must be in range for
        // the array given.
        PauseButtonsSC[select_button_menu].SendMessage("Shake");
    }
    void scale_button(Button[] PauseButtonsSC)
    {
        PauseButtonsSC[select_button_menu].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        // ColorBlock is a struct, so it is copied, changed and assigned back. Using the
        // highlighted colour as normal makes the selected button look hovered.
        ColorBlock colors = PauseButtonsSC[select_button_menu].colors;
        colors.normalColor = colors.highlightedColor;
        PauseButtonsSC[select_button_menu].colors = colors;

    }
    void norm_button(Button[] PauseButtonsSC)
    {
        // Undoes scale_button: 1.3 scale and white normal colour.
        PauseButtonsSC[select_button_menu].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        ColorBlock colors = PauseButtonsSC[select_button_menu].colors;
        colors.normalColor = new Color32(255, 255, 255, 255);
        PauseButtonsSC[select_button_menu].colors = colors;

    }
    // Update is called once per frame
    void Update()
    {
        if (FinishLevel == false)
        {
            // deltaTime is scaled, so the timer stops while timeScale is 0. Example: timer 75.4
            // gives min 1, sec 15, ms 75400 % 1000 = 400, shown as "01:15:400".
            timer += Time.deltaTime;
            int min = Mathf.FloorToInt(timer / 60f);
            int sec = Mathf.FloorToInt(timer % 60f);
            float ms = timer * 1000f;
            ms %= 1000f;
            Times.text = string.Format("{0:00}:{1:00}:{2:000}", min, sec, ms);
        }
    }
}
