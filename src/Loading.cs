using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// On the child "Loading" of the loading canvas that SelectLevel.GoLevel and loadLevelURL
/// instantiate: it keeps the canvas across the load of the scene that GB.Perehod asks for, and
/// FadeOut (sent by Draw_my.Awake) removes it.
/// </summary>
public class Loading : MonoBehaviour
{
    void Start()
    {
        // Only a root object can be kept, so the whole canvas is.
        DontDestroyOnLoad(transform.root.gameObject);
        if (GB.Perehod == "GameEditor")
        {
            SceneManager.LoadScene("editor");
        }
        if (GB.Perehod == "community")
        {
            SceneManager.LoadScene("game");
        }
    }

    // The game scene holds no Draw_my to send FadeOut, so the canvas leaves once that scene is in.
    void Update()
    {
        if (SceneManager.GetActiveScene().name == "game")
        {
            FadeOut();
        }
    }

    void FadeOut()
    {
        Destroy(transform.root.gameObject);
    }
}
