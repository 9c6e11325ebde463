// Stand-in for the engine (UnityEngine): serialized fields as the engine fills them, blank children
// for the references of placeholder prefabs, and the copy that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class SerializedData
    {
        private const int MaxDepth = 7;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        // References the inspector values leave empty on purpose ("None"): no blank child fills them.
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, HashSet<string>> leftEmpty =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, HashSet<string>>();

        /// <summary>True for the stand-ins' own types, whose state is not engine-serialized data.</summary>
        internal static bool IsStandInType(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>The fields the engine would serialize: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !IsStandInType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!IsSerializableType(f.FieldType, 0)) continue;
                    list.Add(f);
                }
            }
            FieldInfo[] result = list.ToArray();
            fieldCache[type] = result;
            return result;
        }

        private static bool IsSerializableType(Type t, int depth)
        {
            if (depth > 2) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            if (t.IsValueType && IsStandInType(t)) return true;
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsGenericType && !t.IsValueType) return false;
            if (IsStandInType(t)) return t.IsSerializable || t == typeof(AnimationCurve);
            return t.IsSerializable;
        }

        private static bool IsPlainDataClass(Type t) =>
            !t.IsValueType && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        private static object Construct(Type t)
        {
            try
            {
                if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    return Activator.CreateInstance(t, true);
                }
            }
            catch (TargetInvocationException e)
            {
                StandIn.LogException(e.InnerException ?? e);
            }
            // The engine makes a [Serializable] class with no parameterless constructor without running one.
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t) : null;
        }

        /// <summary>Empty arrays and lists, "" for strings and constructed [Serializable] classes, as the engine fills a new component.</summary>
        internal static void FillDefaults(object target) { FillDefaults(target, 0); }

        private static void FillDefaults(object target, int depth)
        {
            if (target == null || depth > MaxDepth || IsStandInType(target.GetType())) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string)) f.SetValue(target, "");
                    else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                    else if (IsPlainDataClass(t) && depth < MaxDepth)
                    {
                        object made = Construct(t);
                        if (made != null)
                        {
                            FillDefaults(made, depth + 1);
                            f.SetValue(target, made);
                        }
                    }
                }
                else if (IsPlainDataClass(t))
                {
                    FillDefaults(value, depth + 1);
                }
                else if (t.IsArray && IsPlainDataClass(t.GetElementType()))
                {
                    Array arr = (Array)value;
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (arr.GetValue(i) == null) arr.SetValue(Construct(t.GetElementType()), i);
                        FillDefaults(arr.GetValue(i), depth + 1);
                    }
                }
            }
        }

        /// <summary>
        /// For a placeholder prefab: each null serialized reference to a game object or component gets a
        /// blank child carrying that component, stopping at a type already on the path.
        /// </summary>
        internal static void FillReferences(Component owner, List<Type> path, ref int budget)
        {
            FillReferences(owner, owner.gameObject, path, ref budget, 0);
        }

        private static void FillReferences(object target, GameObject host, List<Type> path, ref int budget, int depth)
        {
            if (target == null || depth > MaxDepth || IsStandInType(target.GetType())) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (typeof(GameObject) == t || typeof(Component).IsAssignableFrom(t))
                {
                    if (value != null && !(value is Object o && !Object.IsAlive(o))) continue;
                    if (leftEmpty.TryGetValue(target, out HashSet<string> empty) && empty.Contains(f.Name)) continue;
                    if (budget <= 0 || path.Count > MaxDepth || t.IsAbstract || t.IsInterface || path.Contains(t)) continue;
                    if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
                    budget--;
                    GameObject child = new GameObject(f.Name, false, true);
                    child.transform.LinkParent(host.transform);
                    if (t == typeof(GameObject)) { f.SetValue(target, child); continue; }
                    if (typeof(Transform).IsAssignableFrom(t)) { f.SetValue(target, child.transform); continue; }
                    Component made = child.AddComponent(t);
                    f.SetValue(target, made);
                    if (made != null && !IsStandInType(t))
                    {
                        ApplyInspectorValues(made);
                        path.Add(t);
                        FillReferences(made, child, path, ref budget, 0);
                        path.RemoveAt(path.Count - 1);
                    }
                }
                else if (value != null && IsPlainDataClass(t))
                {
                    FillReferences(value, host, path, ref budget, depth + 1);
                }
                else if (value is IList items && (t.IsArray || t.IsGenericType) && IsPlainDataClass(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]))
                {
                    // The references inside each element of a list of [Serializable] classes, too.
                    foreach (object item in items) FillReferences(item, host, path, ref budget, depth + 1);
                }
            }
        }

        /// <summary>
        /// The values a prefab or scene holds for a script's serialized fields, where the game ships them:
        /// Resources/Inspector/{script class}.json, one member a field, set on each placeholder or scene
        /// object carrying that script. Texts name assets to load for fields that reference assets, or an
        /// object below the script's own (a path, as Transform.Find takes it); an object given for a
        /// component is scene content: a child carrying that component, with those values.
        /// </summary>
        internal static void ApplyInspectorValues(Component c)
        {
            TextAsset file = Resources.Load<TextAsset>("Inspector/" + c.GetType().Name);
            if (file == null) return;
            using (JsonDocument doc = JsonDocument.Parse(file.text))
            {
                SetFromJson(c, doc.RootElement, c.gameObject, 0);
            }
        }

        /// <summary>
        /// The parts of an object that the stand-in builds where the engine would read a prefab or a scene
        /// (a placeholder prefab or a scene root named N), where the game ships them: Resources/Prefab/{N}.json,
        /// the same form as a GameObject or Transform reference given as an object in an inspector file:
        /// "components" (type name to its values: a script's as in its inspector file, an engine
        /// component's by property), "children" (name to the same form, nested), "localPosition", "active" and "layer" (by name).
        /// </summary>
        private static void ApplyPrefabParts(GameObject go)
        {
            TextAsset file = Resources.Load<TextAsset>("Prefab/" + go.name);
            if (file == null) return;
            using (JsonDocument doc = JsonDocument.Parse(file.text))
            {
                AddContent(go, doc.RootElement, 0);
            }
        }

        /// <summary>
        /// What the stand-in gives a placeholder prefab or a scene object that it builds, not live yet: the parts
        /// its prefab file lists, then the script (where there is one) with its inspector values and blank
        /// children for the references left null.
        /// </summary>
        internal static void Furnish(GameObject go, Type script)
        {
            ApplyPrefabParts(go);
            if (script == null) return;
            Component c = go.AddComponent(script);
            if (c == null) return;
            ApplyInspectorValues(c);
            int budget = 400;
            FillReferences(c, new List<Type> { script }, ref budget);
        }

        private static void SetFromJson(object target, JsonElement values, GameObject host, int depth)
        {
            FieldInfo[] fields = SerializedFields(target.GetType());
            foreach (JsonProperty p in values.EnumerateObject())
            {
                FieldInfo f = Array.Find(fields, x => x.Name == p.Name);
                if (f == null && p.Name == "children" && target is Component)
                {
                    // Children of the script's object that no field of it references (buttons carrying their own scripts).
                    AddChildren(host, p.Value, depth);
                    continue;
                }
                if (f == null && target is Component && Resources.ScriptType(p.Name) != null)
                {
                    // Another script on the same object (the animation-event receiver beside an animator).
                    CarryScript(host, Resources.ScriptType(p.Name), p.Value, depth);
                    continue;
                }
                if (f == null)
                {
                    Debug.LogWarning($"{target.GetType().Name} has no serialized field '{p.Name}'");
                    continue;
                }
                if (p.Value.ValueKind == JsonValueKind.Null) leftEmpty.GetOrCreateValue(target).Add(f.Name);
                f.SetValue(target, FromJson(p.Value, f.FieldType, f.GetValue(target), host, f.Name, depth + 1));
            }
        }

        /// <summary>An engine component's values (or a stand-in's own data): its public fields and settable properties, and the scripts beside it.</summary>
        private static void SetEngineValues(object part, JsonElement values, GameObject host, int depth)
        {
            Type t = part.GetType();
            foreach (JsonProperty p in values.EnumerateObject())
            {
                PropertyInfo prop = t.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                FieldInfo field = t.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (prop != null && prop.CanWrite)
                {
                    prop.SetValue(part, FromJson(p.Value, prop.PropertyType, prop.GetValue(part), host, p.Name, depth + 1));
                }
                else if (field != null)
                {
                    field.SetValue(part, FromJson(p.Value, field.FieldType, field.GetValue(part), host, p.Name, depth + 1));
                }
                else if (Resources.ScriptType(p.Name) != null)
                {
                    CarryScript(host, Resources.ScriptType(p.Name), p.Value, depth);
                }
                else
                {
                    Debug.LogWarning($"{t.Name} has no member '{p.Name}'");
                }
            }
        }

        private static void CarryScript(GameObject go, Type script, JsonElement values, int depth)
        {
            Component part = go.GetComponent(script) ?? go.AddComponent(script);
            if (part == null || depth > MaxDepth) return;
            SetPartValues(part, values, go, depth);
        }

        /// <summary>A component's given values: an engine component's by property, a script's over its inspector values, with blank children for the rest.</summary>
        private static void SetPartValues(Component part, JsonElement values, GameObject host, int depth)
        {
            if (IsStandInType(part.GetType()))
            {
                SetEngineValues(part, values, host, depth);
                return;
            }
            ApplyInspectorValues(part);
            SetFromJson(part, values, host, depth);
            int budget = 400;
            FillReferences(part, new List<Type> { part.GetType() }, ref budget);
        }

        /// <summary>
        /// What a prefab or scene object holds, given as an object: the scripts its members name, each with
        /// its values (or under "components", engine components by property), its "children" (a list, each
        /// named after its first script, or names to the same form), and its "localPosition", "active" and
        /// "layer" (by name).
        /// </summary>
        internal static void AddContent(GameObject go, JsonElement content, int depth)
        {
            // The children first: the parts' values may name them ("normalAttack": "Attack"), as a prefab's references do.
            foreach (JsonProperty p in content.EnumerateObject().OrderBy(x => x.Name != "children"))
            {
                switch (p.Name)
                {
                    case "children":
                        AddChildren(go, p.Value, depth);
                        break;
                    case "components":
                        AddContent(go, p.Value, depth);
                        break;
                    case "localPosition":
                        go.transform.localPosition = (Vector3)FromJson(p.Value, typeof(Vector3), null, go, p.Name, depth);
                        break;
                    case "active":
                        go.activeSelfValue = p.Value.GetBoolean();
                        break;
                    case "layer":
                        go.layer = LayerMask.NameToLayer(p.Value.GetString());
                        break;
                    case "tag":
                        go.tag = p.Value.GetString();
                        break;
                    default:
                        Type script = Resources.ScriptType(p.Name);
                        if (script == null) Debug.LogWarning($"No component type '{p.Name}' for {go.name}");
                        else CarryScript(go, script, p.Value, depth + 1);
                        break;
                }
            }
        }

        private static void AddChildren(GameObject go, JsonElement children, int depth)
        {
            if (children.ValueKind == JsonValueKind.Object)
            {
                // Named children (name to the same form), for references that name them by path.
                foreach (JsonProperty named in children.EnumerateObject())
                {
                    GameObject made = new GameObject(named.Name, false, true);
                    made.transform.LinkParent(go.transform);
                    AddContent(made, named.Value, depth + 1);
                }
                return;
            }
            foreach (JsonElement c in children.EnumerateArray())
            {
                string childName = "child";
                foreach (JsonProperty first in c.EnumerateObject()) { childName = first.Name; break; }
                GameObject child = new GameObject(childName, false, true);
                child.transform.LinkParent(go.transform);
                AddContent(child, c, depth + 1);
            }
        }

        private static object FromJson(JsonElement e, Type t, object existing, GameObject host, string name, int depth)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(e.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if ((t == typeof(GameObject) || t == typeof(Transform)) && e.ValueKind == JsonValueKind.Object)
            {
                // A game object or transform given as an object is a child object holding what it names.
                GameObject child = new GameObject(name, false, true);
                child.transform.LinkParent(host.transform);
                AddContent(child, e, depth);
                return t == typeof(GameObject) ? (object)child : child.transform;
            }
            if (typeof(Component).IsAssignableFrom(t) && e.ValueKind == JsonValueKind.Object && !t.IsAbstract)
            {
                GameObject child = new GameObject(name, false, true);
                child.transform.LinkParent(host.transform);
                Component part = child.AddComponent(t);
                if (part != null) SetPartValues(part, e, child, depth);
                return part;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                // A text naming an object below the one being filled is a reference within the scene or prefab.
                Transform found = host.transform.Find(e.GetString());
                if (found != null && t == typeof(GameObject)) return found.gameObject;
                if (found != null && typeof(Component).IsAssignableFrom(t)) return found.GetComponent(t);
                return Resources.Load(e.GetString(), t);
            }
            if (t.IsArray)
            {
                Array arr = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) arr.SetValue(FromJson(item, t.GetElementType(), null, host, name, depth), i++);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in e.EnumerateArray()) list.Add(FromJson(item, t.GetGenericArguments()[0], null, host, name, depth));
                return list;
            }
            if (t.IsValueType && IsStandInType(t))
            {
                // Engine structs (vectors, colours, rects) by their public fields.
                object boxed = existing ?? Activator.CreateInstance(t);
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    FieldInfo f = t.GetField(p.Name);
                    if (f != null) f.SetValue(boxed, Convert.ChangeType(p.Value.GetDouble(), f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                }
                return boxed;
            }
            object made = existing ?? Construct(t);
            if (made == null || depth > MaxDepth) return existing;
            if (IsStandInType(t))
            {
                // A stand-in's own data (a state machine's states) by its public fields and properties.
                SetEngineValues(made, e, host, depth);
                return made;
            }
            FillDefaults(made, 0);
            SetFromJson(made, e, host, depth);
            return made;
        }

        /// <summary>A copy of a serialized value: arrays, lists and [Serializable] classes are copied, references into the copied hierarchy are remapped.</summary>
        internal static object DeepCopy(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum) return value;
            if (depth > MaxDepth) return null;
            if (value is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(DeepCopy(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(DeepCopy(item, map, depth + 1));
                return copy;
            }
            if (t.IsValueType && (IsStandInType(t) || t.IsPrimitive)) return value;
            object target = t.IsValueType ? value : Construct(t) ?? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, target, map, depth + 1);
            return target;
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, DeepCopy(f.GetValue(source), map, depth));
            }
        }
    }

    /// <summary>The copy Instantiate makes of a game object or component and its hierarchy.</summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> engineFields = new Dictionary<Type, FieldInfo[]>();

        internal static Object CloneLive(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyComponent(from, (Component)pair.Value, map);
            }
            CopyTransform(source.transform, copy.transform);
            if (!ReferenceEquals(parent, null))
            {
                copy.transform.LinkParent(parent);
                if (worldSpace)
                {
                    copy.transform.position = source.transform.position;
                    copy.transform.rotation = source.transform.rotation;
                }
            }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.sceneHandle = SceneManagement.SceneManager.ActiveHandle;
            bool liveWorld = ReferenceEquals(parent, null) || parent.gameObject.isLive;
            if (liveWorld)
            {
                MakeLiveTree(copy);
                if (copy.activeInHierarchy) StandIn.ActivateTree(copy);
            }
            return map[original];
        }

        /// <summary>A copy of the object that is not live yet: used for placeholder prefabs and scene roots.</summary>
        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false, source.transform is RectTransform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.activeSelfValue = source.activeSelfValue;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.isStatic = source.isStatic;
            if (!ReferenceEquals(parent, null))
            {
                copy.transform.LinkParent(parent);
                CopyTransform(source.transform, copy.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || !Object.IsAlive(c)) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.AttachTo(copy);
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                if (Object.IsAlive(child)) CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void CopyTransform(Transform from, Transform to)
        {
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (from is RectTransform a && to is RectTransform b)
            {
                b.sizeDelta = a.sizeDelta;
                b.pivot = a.pivot;
                b.anchorMin = a.anchorMin;
                b.anchorMax = a.anchorMax;
            }
        }

        internal static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
        {
            // The stand-ins' own components copy all their state; the game's scripts copy what the engine serializes.
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                if (!SerializedData.IsStandInType(t)) continue;
                foreach (FieldInfo f in EngineFields(t))
                {
                    f.SetValue(to, CopyEngineValue(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            SerializedData.CopyFields(from, to, map, 0);
        }

        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>A stand-in's own state: references remapped, collections and plain state objects copied.</summary>
        private static object CopyEngineValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return v;
                case Array arr:
                    Array copy = (Array)arr.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyEngineValue(copy.GetValue(i), map), i);
                    return copy;
                case IList list:
                    IList listCopy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) listCopy.Add(CopyEngineValue(item, map));
                    return listCopy;
                case IDictionary dict:
                    IDictionary dictCopy = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in dict) dictCopy[e.Key] = CopyEngineValue(e.Value, map);
                    return dictCopy;
            }
            Type t = v.GetType();
            if (t.IsValueType || !SerializedData.IsStandInType(t) || typeof(Delegate).IsAssignableFrom(t)) return v;
            return memberwiseClone.Invoke(v, null);
        }

        private static FieldInfo[] EngineFields(Type t)
        {
            if (!engineFields.TryGetValue(t, out FieldInfo[] fields))
            {
                fields = Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), f => !f.IsInitOnly && !f.IsLiteral);
                engineFields[t] = fields;
            }
            return fields;
        }

        internal static void MakeLiveTree(GameObject go)
        {
            StandIn.MakeLive(go);
            foreach (Transform child in go.transform.children) MakeLiveTree(child.gameObject);
        }
    }
}
