// Stand-in for the engine (UnityEngine): Resources reads the Resources/ folders copied next to the
// program. Text and bytes load as TextAsset. Missing art is a blank placeholder: a prefab path with no
// file loads a blank game object named after the path's last segment, carrying the script of that
// name where one exists, and the parts that Resources/Prefab/{name}.json lists; sprites, clips,
// materials and textures load as blank objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        private static Dictionary<string, Type> scriptTypes;

        /// <summary>The folders searched: the Resources folder next to the program.</summary>
        private static readonly List<string> roots = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };

        internal static void ClearCache() { cache.Clear(); }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            Type type = systemTypeInstance ?? typeof(Object);
            if (cache.TryGetValue((path, type), out Object hit) && Object.IsAlive(hit)) return hit;
            Object loaded = LoadUncached(path, type);
            if (loaded != null) cache[(path, type)] = loaded;
            return loaded;
        }

        private static Object LoadUncached(string path, Type type)
        {
            string name = path.Contains('/') ? path.Substring(path.LastIndexOf('/') + 1) : path;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = name };
                if (type == typeof(TextAsset)) return null;
            }
            // Unity's Resources.Load gives null when no asset is at the path; here requests for
            // Object, GameObject or a component type still get the placeholder.
            if (type == typeof(Object) || type == typeof(GameObject)) return Placeholder(path, name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Placeholder(path, name);
                return prefab.GetComponent(type) ?? (type.IsAbstract ? null : prefab.AddComponent(type));
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = name;
                return so;
            }
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (!type.IsAbstract && typeof(Object).IsAssignableFrom(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                Object blank = (Object)Activator.CreateInstance(type, true);
                blank.name = name;
                return blank;
            }
            return null;
        }

        private static string FindFile(string path)
        {
            string dir = path.Contains('/') ? path.Substring(0, path.LastIndexOf('/')) : "";
            string name = path.Contains('/') ? path.Substring(path.LastIndexOf('/') + 1) : path;
            foreach (string root in roots)
            {
                string folder = Path.Combine(root, dir);
                if (!Directory.Exists(folder)) continue;
                foreach (string file in Directory.GetFiles(folder))
                {
                    if (file.EndsWith(".meta")) continue;
                    if (Path.GetFileNameWithoutExtension(file) == name) return file;
                }
            }
            return null;
        }

        /// <summary>A blank prefab asset named after the path, carrying the script of that name where one exists.</summary>
        private static GameObject Placeholder(string path, string name)
        {
            if (cache.TryGetValue((path, typeof(GameObject)), out Object hit) && Object.IsAlive(hit)) return (GameObject)hit;
            GameObject prefab = new GameObject(name, false, true);
            SerializedData.Furnish(prefab, ScriptType(name));
            cache[(path, typeof(GameObject))] = prefab;
            return prefab;
        }

        /// <summary>The script class of that name, in any of the game's assemblies.</summary>
        internal static Type ScriptType(string name)
        {
            if (scriptTypes == null)
            {
                scriptTypes = new Dictionary<string, Type>();
                LoadReferencedAssemblies();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (Type t in types)
                    {
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && !scriptTypes.ContainsKey(t.Name)) scriptTypes[t.Name] = t;
                    }
                }
            }
            return scriptTypes.TryGetValue(name, out Type found) ? found : null;
        }

        private static void LoadReferencedAssemblies()
        {
            HashSet<string> seen = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                foreach (AssemblyName n in queue.Dequeue().GetReferencedAssemblies())
                {
                    if (!seen.Add(n.Name) || n.Name.StartsWith("System") || n.Name.StartsWith("Microsoft") || n.Name.StartsWith("xunit")) continue;
                    try { queue.Enqueue(Assembly.Load(n)); } catch (Exception) { }
                }
            }
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            List<Object> found = new List<Object>();
            // Any other type gives an empty array here even where files exist, unlike Unity, which
            // returns every asset of that type in the folder.
            if (systemTypeInstance != typeof(TextAsset) && systemTypeInstance != typeof(Object)) return found.ToArray();
            HashSet<string> names = new HashSet<string>();
            foreach (string root in roots)
            {
                string folder = Path.Combine(root, path);
                if (!Directory.Exists(folder)) continue;
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    if (file.EndsWith(".meta")) continue;
                    string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
                    relative = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length);
                    if (names.Add(relative)) found.Add(Load(relative, typeof(TextAsset)));
                }
            }
            return found.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is already finished on return and nothing is unloaded, whereas Unity
            // frees unreferenced assets in the background.
            AsyncOperation op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }
}
