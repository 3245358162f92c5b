/*
 * Opens the game scene in each mode that GB.Perehod selects and checks GameUI's pause, finish and
 * dead menus, its timer, its ad calls and the camera z saved to the settings file. OpenGame sets
 * the route values before loading, because the game reads them when it starts, and each call loads
 * a fresh scene, so one test can try several modes in turn. Output returns the log text of a run,
 * which is how the ad calls are checked.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameUITest : EngineTest
{
    /// <summary>
    /// Returns the GameUI of the newly loaded scene.
    /// </summary>
    static GameUI OpenGame(string perehod, string login, string levelUser)
    {
        GB.Perehod = perehod;
        GB.Login = login;
        GB.LevUser = levelUser;
        // A community level comes with its downloaded bytes: an empty level here.
        GB.LoadLevel = EmptyLevel;
        Open("game");
        return Find<GameUI>("GameUI");
    }

    float SavedCamera()
    {
        // settings under data holds SettingsClass as JSON, and only its camera value is read here.
        return JsonUtility.FromJson<SettingsClass>(File.ReadAllText(Path.Combine(data, "settings"))).camera;
    }

    [Fact]
    public void PauseOpensTheMenuOfEachModeStopsTheTimerAndResumeClosesIt()
    {
        GameUI ui = OpenGame("GameEditor", null, null);
        Run("wait 61");
        // After 61 seconds the timer reads minutes, seconds and three more digits.
        Assert.Matches(@"^01:01:\d{3}$", ui.Times.text);
        // Pause sets timeScale to 0 and turns on the blur, so the timer text does not change
        // across the following wait.
        Run("click Pause");
        string paused = ui.Times.text;
        Assert.True(ui.PauseMenu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Camera.main.GetComponent<RapidBlurEffect>().enabled);
        Run("wait 0.5");
        Assert.Equal(paused, ui.Times.text);
        Run("click Resume");
        Assert.False(ui.PauseMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Camera.main.GetComponent<RapidBlurEffect>().enabled);
        Assert.NotEqual(paused, ui.Times.text);

        // With a login that differs from the level's user, pause opens PauseCommunityMenu. With
        // the same name, it opens the login variant, which offers removal from the community.
        ui = OpenGame("community", "me", "bob");
        Run("click Pause");
        Assert.True(ui.PauseCommunityMenu.activeSelf);
        Assert.False(ui.PauseCommunityMenuLogin.activeSelf);
        Run("click ResumeComm");
        Assert.False(ui.PauseCommunityMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        ui = OpenGame("community", "me", "me");
        Run("click Pause");
        Assert.True(ui.PauseCommunityMenuLogin.activeSelf);
        Assert.False(ui.PauseCommunityMenu.activeSelf);
        Run("click DeleteCommLog");
        Assert.Equal("Are you sure want to remove level from community?", Find<Text>("PopupText").text);
        Assert.Equal("yes", GameObject.Find("PopupRight").GetComponentInChildren<Text>().text);
        Run("click ResumeCommLog");
        Assert.False(ui.PauseCommunityMenuLogin.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void FinishShowsTheMenuOfTheModeKeepsTheFinalTimeAndShowsTheInterstitialOnlyOnOne()
    {
        // With GB.ads at 1, a finish shows the interstitial and no banner.
        GB.ads = 1;
        GameUI ui = OpenGame("GameEditor", null, null);
        string ads = Output("send GameUI Finish_level");
        Assert.True(ui.FinishMenu.activeSelf);
        Assert.False(ui.FinishMenuCommunity.activeSelf);
        Assert.False(ui.ControlButtons.activeSelf);
        Assert.Equal(ui.Times.text, ui.TimesEnd.text);
        Assert.Contains("interstitial ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID Show", ads);
        Assert.DoesNotContain("BANNER_UNIT_ID Show", ads);
        // Once finished, the timer stays at the final time: Times still equals TimesEnd after the
        // wait.
        string final = ui.TimesEnd.text;
        Run("wait 0.5");
        Assert.Equal(final, ui.Times.text);

        // The counter wraps from 11 to 0: the banner, and 1 for the next finish.
        GB.ads = 11;
        ui = OpenGame("community", "me", "bob");
        ads = Output("send GameUI Finish_level");
        Assert.True(ui.FinishMenuCommunity.activeSelf);
        Assert.False(ui.FinishMenu.activeSelf);
        Assert.Contains("BANNER_UNIT_ID Show", ads);
        Assert.Equal(1, GB.ads);
    }

    [Fact]
    public void DeadShowThenRestartEditAndExitSaveTheCameraAndLoadTheirScene()
    {
        // A login is stored first so that the end of the test can show the camera saves keep it.
        File.WriteAllText(Path.Combine(data, "settings"), "{\"camera\":0,\"help_editor\":1,\"login\":\"sam\"}");
        GB.LevelName = "mine";
        GameUI ui = OpenGame("GameEditor", null, null);
        // DeadShow shows Dead, sets GB.dead and shows the banner.
        string ads = Output("send GameUI DeadShow");
        Assert.True(ui.Dead.activeSelf);
        Assert.True(GB.dead);
        Assert.Contains("BANNER_UNIT_ID Show", ads);

        Camera.main.transform.position = new Vector3(0f, 0f, -7f);
        // Restart destroys the banner, reloads the game with Dead hidden, dead cleared and
        // timeScale at 1, and saves the camera's z of -7.
        Assert.Contains("BANNER_UNIT_ID Destroy", Output("click Pause", "click Restart"));
        Assert.Equal("game", Scene());
        Assert.False(Find<GameUI>("GameUI").Dead.activeSelf);
        Assert.False(GB.dead);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(-7f, SavedCamera());

        Camera.main.transform.position = new Vector3(0f, 0f, -8f);
        // Edit saves a z of -8 and keeps the level name.
        Run("click Pause", "click Edit");
        Assert.Equal("editor", Scene());
        Assert.Equal(-8f, SavedCamera());
        Assert.Equal("mine", GB.LevelName);

        // The editor keeps its Objects across the load of the game; Exit destroys them.
        GameObject kept = GameObject.Find("Objects");
        OpenGame("GameEditor", null, null);
        Assert.True(kept != null);
        Camera.main.transform.position = new Vector3(0f, 0f, -9f);
        Run("click Pause");
        // The menu's grids set a level name again when they start, so the name is read at the click.
        Find<Button>("Exit").onClick.Invoke();
        Assert.Null(GB.LevelName);
        // The wait lets the menu finish loading. kept == null is true once Unity has destroyed it.
        Run("wait 0.2");
        Assert.Equal("menu", Scene());
        Assert.Equal(-9f, SavedCamera());
        Assert.True(kept == null);
        Assert.Equal("sam", JsonUtility.FromJson<SettingsClass>(File.ReadAllText(Path.Combine(data, "settings"))).login);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PressingTheBodyHoldsItByAJointThatFollowsThePointerUntilRelease()
    {
        OpenGame("GameEditor", null, null);
        GameObject body = GameObject.Find("Body");
        // The pointer presses Body at world (0.5, 0.25), which adds an enabled TargetJoint2D with
        // maxForce 200000.
        Engine.MousePosition = Camera.main.WorldToScreenPoint(new Vector3(0.5f, 0.25f, 0f));
        Engine.MouseButton = true;
        Engine.Step();
        TargetJoint2D joint = body.GetComponent<TargetJoint2D>();
        Assert.Equal(200000f, joint.maxForce);
        Assert.True(joint.enabled);

        // The target is the pointer minus the press point: 3 - 0.5 = 2.5 and 2 - 0.25 = 1.75.
        Engine.MousePosition = Camera.main.WorldToScreenPoint(new Vector3(3f, 2f, 0f));
        Engine.Step();
        Assert.Equal(2.5f, joint.target.x, 3);
        Assert.Equal(1.75f, joint.target.y, 3);

        Engine.MouseButton = false;
        // Releasing the button removes the joint.
        Engine.Step();
        Assert.Null(body.GetComponent<TargetJoint2D>());
    }

    [Fact]
    public void SkinnedMeshLogsTheFirstBoneWeightOfEachVertex()
    {
        // The scene is built; its scripts start during the wait.
        Engine.LoadScene("game");
        string log = Output("wait 0.1");
        // Carriage returns are stripped so the lines compare the same on any platform. Four lines
        // give one first-bone weight for each vertex.
        Assert.Contains("nn 1\nnn 1\nnn 0.5\nnn 0.5\n", log.Replace("\r", ""));
    }
}
