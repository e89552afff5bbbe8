// Stand-in for Unity's scene management (not Unity's code): the host registers each scene's builder
// under its name in build order; loads and unloads happen at the end of the frame, as Unity's do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public class Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        public bool isLoaded { get; internal set; }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public override string ToString() { return name; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> registry = new List<(string, Action)>();
        internal static readonly List<Scene> loaded = new List<Scene>();
        internal static Scene active;

        /// <summary>The host registers scene builders in build order.</summary>
        public static void Register(string name, Action build) { registry.RemoveAll(r => r.name == name); registry.Add((name, build)); }
        internal static void ResetScenes() { loaded.Clear(); active = null; }
        public static IReadOnlyList<Scene> LoadedScenes { get { return loaded; } }

        public static int sceneCountInBuildSettings { get { return registry.Count; } }
        public static Scene GetActiveScene() { return active; }
        public static bool SetActiveScene(Scene scene) { if (scene == null || !scene.isLoaded) return false; active = scene; return true; }
        /// <summary>
        /// Scene is a class here, so a name that is not loaded gives null; Unity returns an invalid
        /// Scene struct instead.
        /// </summary>
        public static Scene GetSceneByName(string name) { return loaded.FirstOrDefault(s => s.name == name); }
        public static int sceneCount { get { return loaded.Count; } }
        public static Scene GetSceneAt(int index) { return loaded[index]; }

        public static void LoadScene(string name) { LoadSceneAsync(name, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            int index = registry.FindIndex(r => r.name == name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return null; }
            var op = new AsyncOperation();
            Engine.AtEndOfFrame(() => { Load(index, mode); op.isDone = true; });
            return op;
        }

        /// <summary>Loads a scene at once (the host's start and the tests use it).</summary>
        public static Scene Load(string name, LoadSceneMode mode) { return Load(registry.FindIndex(r => r.name == name), mode); }

        static Scene Load(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in loaded.ToList()) Unload(s);
            var scene = new Scene(registry[index].name, index) { isLoaded = true };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single || active == null) { active = scene; Time.levelLoadTime = Time.time; }
            var was = Engine.buildingScene;
            Engine.buildingScene = scene;
            try { Engine.Build(registry[index].build); }
            finally { Engine.buildingScene = was; }
            return scene;
        }

        public static AsyncOperation UnloadSceneAsync(string name)
        {
            var scene = GetSceneByName(name);
            if (scene == null) { Debug.LogError("Scene to unload is invalid"); return null; }
            var op = new AsyncOperation();
            Engine.AtEndOfFrame(() => { Unload(scene); op.isDone = true; });
            return op;
        }

        static void Unload(Scene scene)
        {
            if (!loaded.Contains(scene)) return;
            foreach (var go in Engine.objects.Where(o => o.scene == scene && o.transform.parent == null).ToList()) Engine.DestroyNow(go);
            loaded.Remove(scene);
            scene.isLoaded = false;
            if (active == scene) active = loaded.FirstOrDefault();
        }
    }
}
