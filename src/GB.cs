using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Global state shared by the editor, the menu and the game; static, so it lives across scene loads.
/// </summary>
public class GB
{
    public static int ads;
    public static string Perehod;
    public static string Login;
    public static string LevUser;
    public static string LevelName;
    public static string LevelMenu;
    public static string keyboard_tip;
    public static string tool;
    public static byte[] LoadLevel;
    public static bool dead;
    public static bool Grid_on;
    public static float CameraZoom;
    public static float Grid;
    public static float Depth;
    public static int Order;
    public static RageSpline Rage;
    public static List<GameObject> pointMarker = new List<GameObject>();
    public static List<int> selectedControlPoints = new List<int>();
    public static List<Vector3> vert = new List<Vector3>();
}
