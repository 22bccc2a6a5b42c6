// Stand-in for the Unity engine: SceneManager (UnityEngine.SceneManagement), which hands load requests to the host.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            StandIn.LastSceneRequested = sceneName;
            StandIn.SceneLoadRequested?.Invoke(sceneName);
        }
    }
}
