// Stand-in for the engine (UnityEngine.SceneManagement): scenes are not written. The start tells the
// stand-in which root components each scene holds; loading a scene creates them (built like
// placeholder prefabs), and unloading destroys them, but for objects kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Keeps the list of loaded scenes and which one is active, queues loads and unloads so that
    /// ProcessPending finishes them a frame after they show progress, and builds each loaded
    /// scene's root objects from its definitions.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal int handleValue;

        public string name => SceneManager.NameOf(handleValue);
        public bool isLoaded => SceneManager.IsLoaded(handleValue);
        /// <summary>
        /// This stub always builds the path from a fixed folder and the name, while Unity gives the
        /// scene asset's own path.
        /// </summary>
        public string path => "Assets/Scenes/" + name + ".unity";

        /// <summary>
        /// A scene that is not loaded gives an empty array in this stub, where Unity throws an
        /// ArgumentException.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            int h = handleValue;
            return StandIn.FindLiveObjects(typeof(GameObject), true).Cast<GameObject>()
                .Where(go => ReferenceEquals(go.transform.parent, null) && go.sceneHandle == h).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.handleValue == b.handleValue;
        public static bool operator !=(Scene a, Scene b) => a.handleValue != b.handleValue;
        public override bool Equals(object obj) => obj is Scene s && s.handleValue == handleValue;
        public override int GetHashCode() => handleValue;
    }

    /// <summary>A root object of a scene: one component, and one child object per further component.</summary>
    public sealed class SceneRoot
    {
        internal readonly Type component;
        internal readonly Type[] children;

        public SceneRoot(Type component, params Type[] children)
        {
            this.component = component;
            this.children = children ?? new Type[0];
        }
    }

    public static class SceneManager
    {
        private sealed class LoadedScene
        {
            public int handle;
            public string name;
        }

        private sealed class PendingLoad
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation operation;
            public bool unload;
        }

        internal const int DontDestroyOnLoadHandle = -1;

        private static readonly Dictionary<string, SceneRoot[]> definitions = new Dictionary<string, SceneRoot[]>();
        private static readonly List<string> buildOrder = new List<string>();
        private static readonly List<LoadedScene> loaded = new List<LoadedScene>();
        private static readonly List<PendingLoad> pending = new List<PendingLoad>();
        private static int nextHandle = 1;
        private static int activeHandle;

        /// <summary>The scene objects are created in: the build's first scene (the first defined) until another is loaded.</summary>
        internal static int ActiveHandle
        {
            get
            {
                if (activeHandle == 0)
                {
                    LoadedScene boot = new LoadedScene { handle = nextHandle++, name = buildOrder.FirstOrDefault() };
                    loaded.Add(boot);
                    activeHandle = boot.handle;
                }
                return activeHandle;
            }
        }

        internal static void Define(string name, SceneRoot[] roots)
        {
            definitions[name] = roots ?? new SceneRoot[0];
            if (!buildOrder.Contains(name)) buildOrder.Add(name);
        }

        internal static string NameOf(int handle) => handle == DontDestroyOnLoadHandle ? "DontDestroyOnLoad" : loaded.FirstOrDefault(s => s.handle == handle)?.name;

        internal static bool IsLoaded(int handle) => loaded.Any(s => s.handle == handle);

        internal static Scene GetSceneByHandle(int handle) => new Scene { handleValue = handle };

        public static Scene GetActiveScene() => new Scene { handleValue = ActiveHandle };

        public static Scene GetSceneByName(string name)
        {
            LoadedScene s = loaded.FirstOrDefault(x => x.name == name);
            return new Scene { handleValue = s?.handle ?? 0 };
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>
        /// This stub queues a plain load like an async one, so it takes two ProcessPending passes
        /// to finish, while Unity completes LoadScene by the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode, false); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(buildOrder[sceneBuildIndex]); }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode, false);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(buildOrder[sceneBuildIndex]);

        public static AsyncOperation UnloadSceneAsync(string sceneName) => Queue(sceneName, LoadSceneMode.Additive, true);

        public static AsyncOperation UnloadSceneAsync(Scene scene) => Queue(scene.name, LoadSceneMode.Additive, true);

        private static AsyncOperation Queue(string sceneName, LoadSceneMode mode, bool unload)
        {
            if (!unload && (sceneName == null || !definitions.ContainsKey(sceneName)))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            if (unload && loaded.All(s => s.name != sceneName)) return null;
            AsyncOperation op = new AsyncOperation();
            pending.Add(new PendingLoad { name = sceneName, mode = mode, operation = op, unload = unload });
            return op;
        }

        /// <summary>Runs once a frame: a queued load or unload shows progress, then finishes on the next frame.</summary>
        internal static void ProcessPending()
        {
            foreach (PendingLoad p in pending.ToArray())
            {
                if (p.operation.progress < 0.9f)
                {
                    p.operation.progress = 0.9f;
                    continue;
                }
                pending.Remove(p);
                if (p.unload) Unload(p.name); else Load(p.name, p.mode);
                p.operation.Finish();
            }
        }

        private static void Unload(string name)
        {
            LoadedScene s = loaded.FirstOrDefault(x => x.name == name);
            if (s == null) return;
            foreach (GameObject root in new Scene { handleValue = s.handle }.GetRootGameObjects()) StandIn.DestroyNow(root);
            loaded.Remove(s);
            if (activeHandle == s.handle) activeHandle = loaded.Count > 0 ? loaded[0].handle : 0;
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (LoadedScene old in loaded.ToArray()) Unload(old.name);
                loaded.Clear();
            }
            LoadedScene scene = new LoadedScene { handle = nextHandle++, name = name };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single || activeHandle == 0) activeHandle = scene.handle;
            List<GameObject> roots = new List<GameObject>();
            foreach (SceneRoot spec in definitions[name])
            {
                // Each root is built as a placeholder prefab would be, then every root comes alive together.
                GameObject root = Build(spec.component, null);
                foreach (Type child in spec.children) Build(child, root.transform);
                root.sceneHandle = scene.handle;
                Cloner.MakeLiveTree(root);
                roots.Add(root);
            }
            foreach (GameObject root in roots)
            {
                if (Object.IsAlive(root) && root.activeInHierarchy) StandIn.ActivateTree(root);
            }
        }

        private static GameObject Build(Type type, Transform parent)
        {
            GameObject go = new GameObject(type.Name, false, typeof(EventSystems.UIBehaviour).IsAssignableFrom(type));
            if (!ReferenceEquals(parent, null)) go.transform.LinkParent(parent);
            SerializedData.Furnish(go, type);
            return go;
        }

        internal static void ResetScenes()
        {
            loaded.Clear();
            pending.Clear();
            activeHandle = 0;
        }
    }
}
