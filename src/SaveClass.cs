using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level file: the shapes, the player and finish, grid, colours and camera.
/// </summary>
[Serializable]
public class SaveClass
{
    public List<objects_prop> obj = new List<objects_prop>();
    public Vector2 player;
    public Vector2 fin;
    public float grid;
    public Color col;
    public Vector3 b_col;
    public Vector3 cam_pos;
    public float cam_scal;
}

/// <summary>
/// One shape of a level; the single-letter fields are listed in Draw_my.Save.
/// </summary>
[Serializable]
public class objects_prop
{
    public Vector3 p;
    public RageSplinePoint[] v;
    public float r;
    public Vector2 s;
    public Vector4 c;
    public string t;
    public float m;
    public float f;
    public float b;
    public int o;
    public int l;
    public int i;
    public int g;
    public int z;
    public int k;
}
