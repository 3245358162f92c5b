using UnityEngine;
using System.IO;

/// <summary>
/// Keeps the levels folder and the settings file under persistentDataPath: Awake makes them on the
/// first run and reads the saved login back; SaveSetting writes GB.Login and keeps the other fields.
/// </summary>
public class Settings : MonoBehaviour
{
    SettingsClass SettingsJSON = new SettingsClass();

    void Awake()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/levels"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/levels");
        }
        if (!File.Exists(Application.persistentDataPath + "/settings"))
        {
            File.WriteAllText(Application.persistentDataPath + "/settings", JsonUtility.ToJson(SettingsJSON));
        }
        // Read back once, at the start of the program; after that GB.Login lives across scene
        // loads by itself, and Logout clears it to an empty string.
        if (GB.Login == null)
        {
            var js = File.ReadAllText(Application.persistentDataPath + "/settings");
            JsonUtility.FromJsonOverwrite(js, SettingsJSON);
            GB.Login = SettingsJSON.login;
        }
    }

    /// <summary>
    /// The file is read first, so the camera and help fields written by the editor and the game
    /// are kept.
    /// </summary>
    public void SaveSetting()
    {
        var js = File.ReadAllText(Application.persistentDataPath + "/settings");
        JsonUtility.FromJsonOverwrite(js, SettingsJSON);
        SettingsJSON.login = GB.Login;
        File.WriteAllText(Application.persistentDataPath + "/settings", JsonUtility.ToJson(SettingsJSON));
    }
}
