using System;
using System.Collections.Generic;

/// <summary>
/// The rows of the level grid; each row lists the indexes of its tiles.
/// </summary>
public class data_levels
{
    public List<lev_prop> lev = new List<lev_prop>();
}

public class lev_prop
{
    public List<int> n = new List<int>();
}

/// <summary>
/// One community level in the server's list.
/// </summary>
[Serializable]
public class LevPar
{
    public string name;
    public string user;
}
