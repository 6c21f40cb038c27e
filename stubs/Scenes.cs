// A plain stand-in for the Unity engine's scene management, not Unity.
namespace UnityEngine
{
    public class AsyncOperation { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation UnloadSceneAsync(string sceneName) => new AsyncOperation();
        public static AsyncOperation LoadSceneAsync(string sceneName) => new AsyncOperation();
    }
}
