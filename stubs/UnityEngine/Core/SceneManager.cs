// Stand-in for the Unity engine's SceneManagement: scenes from the table the host fills, loaded single or
// additive, at once or asynchronously, and unloaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { int h = handle; return h != 0 && Engine.loadedScenes.Any(s => s.handle == h); } }
        public bool IsValid() { return handle != 0; }
        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return Engine.RootObjects().Where(g => g.scene.handle == h).ToArray();
        }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static int sceneCount { get { return Engine.loadedScenes.Count; } }
        public static Scene GetActiveScene() { return Engine.activeScene; }
        public static Scene GetSceneByName(string name)
        {
            // Only an exact scene name matches here, while Unity also accepts the scene's path.
            foreach (Scene s in Engine.loadedScenes) if (s.name == name) return s;
            return default(Scene);
        }
        public static Scene GetSceneAt(int index) { return Engine.loadedScenes[index]; }
        public static bool SetActiveScene(Scene scene) { if (!scene.isLoaded) return false; Engine.activeScene = scene; return true; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.Schedule(() => Engine.LoadSceneNow(sceneName, -1, mode)); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Engine.Schedule(() => Engine.LoadSceneNow(null, sceneBuildIndex, mode)); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Async(() => Engine.LoadSceneNow(null, sceneBuildIndex, LoadSceneMode.Single)); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Async(() => Engine.LoadSceneNow(sceneName, -1, mode)); }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Async(() => Unload(sceneName)); }
        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName)
        {
            bool loaded = GetSceneByName(sceneName).isLoaded;
            Engine.Schedule(() => Unload(sceneName));
            return loaded;
        }

        static void Unload(string sceneName)
        {
            Scene s = GetSceneByName(sceneName);
            if (s.isLoaded) Engine.UnloadSceneNow(s);
        }

        static AsyncOperation Async(Action work)
        {
            bool done = false;
            AsyncOperation op = new AsyncOperation { doneCheck = () => done };
            Engine.Schedule(() => { work(); done = true; });
            return op;
        }
    }
}
