using UnityEngine;

/// <summary>
/// On the game UI: DeleteStatic (sent by GameUI.Exit) destroys the Objects that the editor kept
/// across the load of the game scene with DontDestroyOnLoad.
/// </summary>
public class StaticObjects : MonoBehaviour
{
    void DeleteStatic()
    {
        // A community level comes without the editor, so there may be nothing to destroy.
        GameObject obj = GameObject.Find("Objects");
        if (obj)
        {
            Destroy(obj);
        }
    }
}
