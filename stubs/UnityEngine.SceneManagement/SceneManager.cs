// Stand-in for the Unity engine's scene manager: the host registers a builder for each scene;
// a load takes effect at the end of the frame, destroys every root object not kept by
// DontDestroyOnLoad, builds the scene and raises sceneLoaded. "Scenes/Title" and "Title" are one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "";
        static string pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void Register(string name, Action build) { builders[name] = build; }

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        public static void LoadScene(string name) { pending = name.Split('/').Last(); }

        internal static void Reset() { active = ""; pending = null; sceneLoaded = null; }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            if (!builders.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (GameObject root in EngineLoop.roots.Where(r => !r.keptOnLoad).ToList()) EngineLoop.DestroyNow(root);
            active = name;
            EngineLoop.Deferred(build);
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
