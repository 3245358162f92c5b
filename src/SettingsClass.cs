using System;

/// <summary>
/// The settings file under persistentDataPath, as JSON.
/// </summary>
[Serializable]
public class SettingsClass
{
    public float camera;
    public int help_editor;
    public string login;
}
