using UnityEngine;
using System.IO;
using System.Text;

/// <summary>
/// In the game scene: builds the level that was sent to it. load_level is set by Draw_my.playGame,
/// whose Objects comes along with the load; otherwise Start reads the level (the downloaded bytes
/// of a community level, or the file of a local one) and builds its shapes under a new Objects.
/// </summary>
public class GBgame : MonoBehaviour
{
    public static bool load_level;

    void Start()
    {
        string file = Application.persistentDataPath + "/levels/" + GB.LevelName;
        if (load_level || (GB.Perehod != "community" && !File.Exists(file)))
        {
            return;
        }
        byte[] result = GB.Perehod == "community" ? GB.LoadLevel : File.ReadAllBytes(file);
        byte[] arrDecomp = LZMAtools.DecompressLZMAByteArrayToByteArray(result);
        SaveClass SaveJSON = new SaveClass();
        JsonUtility.FromJsonOverwrite(Encoding.UTF8.GetString(arrDecomp), SaveJSON);
        Camera.main.backgroundColor = new Color(SaveJSON.b_col.x, SaveJSON.b_col.y, SaveJSON.b_col.z, 1f);
        // The shapes are built by the editor's own load_obj, on a Draw_my that is never switched
        // on, so none of the editor's Awake, Start or input runs here.
        GameObject holder = new GameObject("Draw_my");
        holder.SetActive(false);
        Draw_my draw = holder.AddComponent<Draw_my>();
        draw.Objects = new GameObject("Objects");
        GB.Order = 0;
        draw.load_obj(SaveJSON.obj);
        Destroy(holder);
    }
}
