// A plain stand-in for the Unity engine's scene management, not Unity: one scene at a time, built by
// what the start registered for its name, as Unity's build settings and scene assets would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> unloading = new List<string>(), loading = new List<string>();

        // For the start: how the scene of that name is built.
        public static void AddScene(string sceneName, Action build) => scenes[sceneName] = build;

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            unloading.Add(sceneName);
            return new AsyncOperation();
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            loading.Add(sceneName);
            return new AsyncOperation();
        }

        // At the end of the frame, unloading before loading. Unloading destroys every object but
        // those passed to DontDestroyOnLoad.
        internal static void Carry()
        {
            if (unloading.Count > 0)
                foreach (GameObject go in Engine.objects.Where(o => !o.kept && o.transform.parent is null).ToArray()) Engine.DestroyNow(go);
            string[] names = loading.ToArray();
            unloading.Clear();
            loading.Clear();
            foreach (string name in names) scenes[name]();
        }
    }
}
