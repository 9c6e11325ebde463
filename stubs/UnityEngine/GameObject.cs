// Stand-in for the engine (UnityEngine): game objects with a real hierarchy, components, tags,
// layers and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        /// <summary>True for objects in the running world; false for prefab assets and clones under construction.</summary>
        internal bool isLive;
        /// <summary>The scene a root object belongs to; children follow their root.</summary>
        internal int sceneHandle;
        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true, false) { }

        public GameObject(string name, params Type[] components) : this(name, true, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        /// <summary>Creates an object that is live in the active scene, or an asset that lives nowhere.</summary>
        internal GameObject(string name, bool live, bool rectTransform)
        {
            this.name = name;
            Transform t = rectTransform ? new RectTransform() : new Transform();
            t.AttachTo(this);
            components.Add(t);
            if (live)
            {
                sceneHandle = SceneManagement.SceneManager.ActiveHandle;
                StandIn.MakeLive(this);
            }
        }

        public GameObject gameObject => this;

        public Transform transform => (Transform)components[0];

        /// <summary>
        /// Any int is kept as the layer here, unlike Unity, which only takes layers 0 to 31 and
        /// reports an error for others.
        /// </summary>
        public int layer { get; set; }

        public bool isStatic { get; set; }

        public string tag
        {
            get { return tagValue; }
            // Any string becomes the tag here, and null or empty gives Untagged. Unity throws
            // instead when a tag is not defined in the project's tag list.
            set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag) => tagValue == tag;

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue) return false;
                Transform parent = transform.parent;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        [Obsolete("gameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetSceneByHandle(transform.root.gameObject.sceneHandle);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            StandIn.OnHierarchyActiveChanged(this, before);
        }

        [Obsolete("gameObject.SetActiveRecursively() is obsolete. Use GameObject.SetActive(), which is now inherited by children.")]
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in transform.GetComponentsInChildren<Transform>(true))
            {
                if (t != transform) t.gameObject.activeSelfValue = state;
            }
            bool before = activeInHierarchy;
            activeSelfValue = state;
            if (before != activeInHierarchy) StandIn.OnHierarchyActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transform;
            if (componentType == typeof(RectTransform))
            {
                UseRectTransform();
                return transform;
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError($"AddComponent asking for invalid type '{componentType.Name}'");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && needed != componentType && GetComponent(needed) == null && !needed.IsAbstract) AddComponent(needed);
                }
            }
            if (typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(componentType)) UseRectTransform();
            // No DisallowMultipleComponent check is made, so a second component of the same type
            // gets added. Unity refuses this for types that carry that attribute.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.AttachTo(this);
            SerializedData.FillDefaults(c);
            components.Add(c);
            if (isLive) StandIn.OnComponentAdded(c);
            return c;
        }

        /// <summary>Swaps the plain transform for a rect transform, as the engine does for UI objects.</summary>
        internal void UseRectTransform()
        {
            if (transform is RectTransform) return;
            Transform old = transform;
            RectTransform rect = new RectTransform();
            rect.AttachTo(this);
            rect.TakeHierarchyFrom(old);
            components[0] = rect;
            old.isDestroyed = true;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (IsAlive(c) && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (IsAlive(c) && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in components)
            {
                if (IsAlive(c) && c is T t) results.Add(t);
            }
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in components)
            {
                if (IsAlive(c) && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            // The object itself is always searched; its children only while active, unless asked.
            Component own = GetComponent(type);
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                if (!includeInactive && !child.gameObject.activeInHierarchy) continue;
                Component c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(this, includeInactive, results);
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> results)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
            {
                if (IsAlive(c) && c is T t) results.Add(t);
            }
            foreach (Transform child in go.transform.children) CollectInChildren(child.gameObject, includeInactive, results);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> all = new List<Component>();
            GetComponentsInChildren(includeInactive, all);
            return all.FindAll(type.IsInstanceOfType).ToArray();
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }

        /// <summary>Calls the named method on every script of this object that has it.</summary>
        internal bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !IsAlive(mb)) continue;
                MethodInfo m = StandIn.FindMessage(mb.GetType(), methodName, value);
                if (m == null) continue;
                any = true;
                StandIn.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return any;
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in StandIn.LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = !ReferenceEquals(t, null) && t.name == parts[i];
                }
                if (match && rooted && !ReferenceEquals(t.parent, null)) match = false;
                if (match) return go;
            }
            return null;
        }
    }
}
