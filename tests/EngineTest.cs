using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine with its own persistentDataPath, the scenes of the start, and
/// the scripts' static state as a fresh run has it.
/// </summary>
public abstract class EngineTest
{
    /// <summary>
    /// A level file with nothing in it, packed as the editor packs one.
    /// </summary>
    protected static readonly byte[] EmptyLevel = LZMAtools.CompressByteArrayToLZMAByteArray(System.Text.Encoding.UTF8.GetBytes("{}"));

    protected readonly string data = Path.Combine(Path.GetTempPath(), "leveltests", Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Directory.CreateDirectory(data);
        Environment.SetEnvironmentVariable("LEVELS_DATA_PATH", data);
        Scenes.Register();
        Engine.Reset();
        GB.LevelName = GB.Perehod = GB.Login = GB.LevUser = GB.LevelMenu = GB.keyboard_tip = GB.tool = null;
        GB.LoadLevel = null;
        GB.Rage = null;
        GB.ads = GB.Order = 0;
        GB.dead = GB.Grid_on = false;
        GB.Depth = 0;
        GB.pointMarker.Clear();
        GB.selectedControlPoints.Clear();
        GBgame.load_level = false;
        FinishCollision.fin = false;
        Draw_my.tool = "select";
        Draw_my.AddPoint = 0;
        Draw_my.object_sel.Clear();
        Drag.reset = Drag.dragging = false;
        SelectLevel.d_levels.lev.Clear();
        SelectLevelCommunity.d_levels.lev.Clear();
        SelectMenu.showMenu = "main";
        GameUI.showMenu = "pause";
    }

    /// <summary>
    /// Loads a scene as the engine does and lets its scripts start.
    /// </summary>
    protected static void Open(string scene)
    {
        Engine.LoadScene(scene);
        Run("wait 0.1");
    }

    /// <summary>
    /// Gives input as the start's host does, one command a line.
    /// </summary>
    protected static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            Host.Command(c);
        }
    }

    /// <summary>
    /// What the engine printed while the commands ran.
    /// </summary>
    protected static string Output(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { Run(commands); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    protected static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    protected static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
