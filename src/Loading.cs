using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen: up while a page starts, and while the next scene loads.
/// </summary>
public class Loading : MonoBehaviour
{
    private static Loading s_Current;

    public static void Show()
    {
        if (!s_Current)
        {
            s_Current = new GameObject("Loading").AddComponent<Loading>();
        }
    }

    public static void Remove()
    {
        if (s_Current)
        {
            Destroy(s_Current.gameObject);
        }
        s_Current = null;
    }

    public static void Create(string sceneName)
    {
        Show();
        SceneManager.LoadScene(sceneName);
    }
}
