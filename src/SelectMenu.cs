/*
 * Drives the main menu. Start maps every button in MainButtons and SelectEditorButtons by its
 * GameObject name and wires the Editor, Community, Back, Create and Exit buttons to their
 * handlers. Opening a level list sets GB.LevelMenu first and then sends LoadLevels to the same
 * GameObject, because the list builder reads that mode. GB.Perehod, left by the level screen
 * before it leaves, makes Start reopen the matching list on return. The login and register panels
 * blur the character while they are open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class SelectMenu : MonoBehaviour
{
    

    public Button[] MainButtons;
    public Button[] SelectEditorButtons;
	public GameObject[] HelpButtons;
    private AudioSource source;
    public GameObject MainScene;
    public GameObject SelectEditor;
    public GameObject Login;
    public GameObject Register;
    public GameObject character;
    public GameObject fonniz;
    public GameObject hel;
    public GameObject MainMenu;
    public GameObject Log;
    public GameObject Pol;
    public GameObject LoginMenu;
    public GameObject Welcome;
    public GameObject LoginButton;
    public GameObject CreateAccount;
    public AudioClip clickSFX;
    Animator anim;
    Animator anim2;
    Animator anim3;

    int select_main_menu = 0;
    /// <summary>
    /// Set to "main" while the main screen is up and to "editor" after either list is opened.
    /// </summary>
    public static string showMenu = "main";
    /// <summary>
    /// Dictionary.Add throws on a repeated key, so button names must be unique across both arrays.
    /// </summary>
    Dictionary<string, Button> b = new Dictionary<string, Button>();
    void GoMainmenuBB()
    {
        anim = MainScene.GetComponent<Animator>();
        anim.Play("menu_back_pc");
    }
    /// <summary>
    /// Returns from a list to the main screen, reactivating the objects that Start hides on a
    /// return trip and playing the back animations.
    /// </summary>
    void GoMainmenu()
    {
        showMenu = "main";
        MainScene.SetActive(true);
		hel.SetActive (true);
		fonniz.SetActive (true);
        Game.PlaySound(source, clickSFX, 1f, 1f);
        anim = MainScene.GetComponent<Animator>();
        anim2 = SelectEditor.GetComponent<Animator>();
		anim3 = character.GetComponent<Animator> ();
        anim.Play("menu_back");
        anim2.Play("lev_sel");
		anim3.Play ("HELANIM");
    }
    void CreateLevel()
    {
        Game.PlaySound(source, clickSFX, 1f, 1f);
        anim = MainScene.GetComponent<Animator>();
        anim2 = SelectEditor.GetComponent<Animator>();
        anim.Play("menu_back");
        GB.LevelName = null;
        SceneManager.LoadScene("editor");
    }
    public void Options()
    {
        SceneManager.LoadScene("Demo");
    }
    void Community()
    {
		// Without a login the list is not opened. A popup is shown instead, with its parameters
		// passed as one object array through show_popup.
		if(string.IsNullOrEmpty(GB.Login))
		{
			object[] parameters1 = new object[] { "You will not be able to use the online features, please login", string.Empty, "okay", string.Empty };
			SendMessage("show_popup", parameters1);
		}
		else
		{
        SelectEditor.SetActive(true);
        // GB.LevelMenu must be set before LoadLevels is sent, because it chooses the source of the
        // list.
        GB.LevelMenu = "community";
        SendMessage("LoadLevels");
        showMenu = "editor";
        Game.PlaySound(source, clickSFX, 1f, 1f);
        anim = MainScene.GetComponent<Animator>();
        anim2 = SelectEditor.GetComponent<Animator>();
		anim3 = character.GetComponent<Animator> ();
        // On a return trip Start has already deactivated MainScene, so its slide-out animation is
        // skipped.
        if (MainScene.activeSelf) { anim.Play("menu_back_u"); }
        anim2.Play("lev_sel_u");
		anim3.Play("HELANIMU");
		}
		
    }
    void SelectLevEditor()
    {
        SelectEditor.SetActive(true);
        GB.LevelMenu = "leveleditor";
        SendMessage("LoadLevels");
        showMenu = "editor";
        Game.PlaySound(source, clickSFX, 1f, 1f);
        anim = MainScene.GetComponent<Animator>();
        anim2 = SelectEditor.GetComponent<Animator>();
		anim3 = character.GetComponent<Animator> ();
        if (MainScene.activeSelf) { anim.Play("menu_back_u"); }
        anim2.Play("lev_sel_u");
		anim3.Play("HELANIMU");
    }
    /// <summary>
    /// OnValidate runs in the Unity editor when inspector values change, so this reassigns the
    /// menu_back controller and moves MainScene to (-130, 150, 0) there.
    /// </summary>
    void OnValidate()
    {
        anim = MainScene.GetComponent<Animator>();
        anim.runtimeAnimatorController = Resources.Load("Animated/menu_back") as RuntimeAnimatorController;

        RectTransform tt = MainScene.GetComponent<RectTransform>();
        tt.transform.position = new Vector3(-130, 150, 0);
    }
    public void Logout()
    {
        Welcome.SetActive(false);
        LoginButton.SetActive(true);
        CreateAccount.SetActive(true);
        // The login is cleared before ResetField and SaveSetting are sent.
        GB.Login = string.Empty;
        SendMessage("ResetField");
        SendMessage("SaveSetting");
    }
    public void LoginButton_show()
    {
        Welcome.SetActive(true);
        Welcome.GetComponent<Text>().text = GB.Login;
        LoginButton.SetActive(false);
        CreateAccount.SetActive(false);
        Delete_blur();
    }
    public void Delete_blur()
    {
        character.GetComponent<RapidBlurEffect>().enabled = false;
    }
    public void Login_show()
    {
        // Sets keyboard_tip to this panel's name. The character blur stays on until Delete_blur
        // turns it off, as LoginButton_show does.
        GB.keyboard_tip = "login";
        character.GetComponent<RapidBlurEffect>().enabled = true;
        Login.SetActive(true);

    }
    public void Register_show()
    {
        GB.keyboard_tip = "register";
        character.GetComponent<RapidBlurEffect>().enabled = true;
        Register.SetActive(true);

    }
    void Start()
    {
        foreach (var button in MainButtons)
        {
            b.Add(button.name, button);
        }
        foreach (var button in SelectEditorButtons)
        {
            b.Add(button.name, button);
        }

        source = GetComponent<AudioSource>();
        // Buttons named Editor, Community, Back, Create and Exit must exist, or the lookup throws.
        b["Editor"].onClick.AddListener(SelectLevEditor);
        b["Community"].onClick.AddListener(Community);
        b["Back"].onClick.AddListener(GoMainmenu);
        b["Create"].onClick.AddListener(CreateLevel);
        b["Exit"].onClick.AddListener(Exit);
        // "GameEditor" and "community" are the routes SelectLevel sets before loading, so the
        // matching list is reopened with the main scene hidden.
        if (GB.Perehod == "GameEditor")
        {
            MainScene.SetActive(false);
			hel.SetActive (false);
			fonniz.SetActive (false);
            SelectLevEditor();

        }
        if (GB.Perehod == "community")
        {
            MainScene.SetActive(false);
			hel.SetActive (false);
			fonniz.SetActive (false);
            Community();
        }
		foreach(var h in HelpButtons)
		h.SetActive(false);

        // Exit is wired above but hidden at the end of Start.
        b["Exit"].gameObject.SetActive(false);

    }
    /// <summary>
    /// Highlights the current main button: it is scaled to 1.5, its normal colour is set to its
    /// highlighted colour, and Shake is sent only while it is active and enabled.
    /// </summary>
    void scale_button()
    {
        MainButtons[select_main_menu].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        ColorBlock cb = MainButtons[select_main_menu].colors;
        cb.normalColor = cb.highlightedColor;
        MainButtons[select_main_menu].colors = cb;
        if (MainButtons[select_main_menu].isActiveAndEnabled) { MainButtons[select_main_menu].SendMessage("Shake"); }
    }
    /// <summary>
    /// Restores the 1.3 scale; buttons 1, 2 and 4 go white and the others grey (118,118,118).
    /// </summary>
    void norm_button()
    {
        MainButtons[select_main_menu].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        ColorBlock cb = MainButtons[select_main_menu].colors;
        cb.normalColor = new Color32(118, 118, 118, 255);
        if (select_main_menu == 1 || select_main_menu == 2||select_main_menu == 4) cb.normalColor = new Color32(255, 255, 255, 255);
        MainButtons[select_main_menu].colors = cb;
    }
    void Exit()
    {
        print("exit");
        Application.Quit();
    }
    void Update()
    {
        
        
    }
}
