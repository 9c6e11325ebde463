// Stand-in for the engine (UnityEngine): the frame loop that plays the engine's part. The start
// (and the tests) drive it: one Step call runs one frame of the given length. The life cycle runs in
// the engine's order: Awake, OnEnable, Start before the first Update, FixedUpdate, Update,
// coroutines and delayed calls, LateUpdate, end-of-frame coroutines, OnDisable, OnDestroy.
// An exception in a callback is logged and counted, and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Parts of the stand-in that advance with each frame (animators, audio, particles).</summary>
    internal interface IFrameUpdated
    {
        void EngineUpdate(float deltaTime, float unscaledDeltaTime);
    }

    public static class StandIn
    {
        private enum Phase { Update, Fixed, EndOfFrame }

        private sealed class DelayedCall
        {
            public MonoBehaviour owner;
            public string methodName;
            public float dueTime;
            public float repeatRate;
            public bool cancelled;
        }

        private static readonly List<GameObject> liveObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<DelayedCall> delayedCalls = new List<DelayedCall>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> messageCache = new Dictionary<(Type, string, Type), MethodInfo>();
        private static readonly List<Exception> exceptions = new List<Exception>();
        private static float fixedAccumulator;
        private static bool inEndOfFrame;

        /// <summary>How many exceptions the game's callbacks have thrown since the last Reset.</summary>
        public static int ExceptionCount => exceptions.Count;

        /// <summary>The exceptions the game's callbacks have thrown since the last Reset.</summary>
        public static IReadOnlyList<Exception> Exceptions => exceptions;

        /// <summary>Log messages below this level are not printed.</summary>
        public static LogType PrintLevel { get; set; } = LogType.Log;

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(Math.Max(0f, deltaTime));
            Input.BeginFrame();

            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (Object.IsAlive(mb) && mb.awoken && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    CallMessage(mb, "Start");
                }
            }

            if (Time.timeScale > 0f)
            {
                fixedAccumulator += Time.deltaTime;
                int steps = 0;
                // At most five fixed steps run in one frame, and once the fifth has run, any time
                // left in the accumulator is dropped, even a remainder shorter than one step. For
                // example, a 0.5 s frame with a 0.02 s fixed step gives five FixedUpdate calls,
                // not 25. Unity instead limits this catch-up by Time.maximumDeltaTime, which is a
                // third of a second by default.
                while (fixedAccumulator >= Time.fixedDeltaTime && steps < 5)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    steps++;
                    RunMessage("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                    ResumeCoroutines(Phase.Fixed);
                }
                if (steps == 5) fixedAccumulator = 0f;
            }

            RunMessage("Update");
            ResumeCoroutines(Phase.Update);
            RunDelayedCalls();

            foreach (GameObject go in liveObjects.ToArray())
            {
                if (!Object.IsAlive(go) || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is IFrameUpdated f && Object.IsAlive(c)) f.EngineUpdate(Time.deltaTime, Time.unscaledDeltaTime);
                }
            }

            RunMessage("LateUpdate");
            SceneManagement.SceneManager.ProcessPending();
            inEndOfFrame = true;
            ResumeCoroutines(Phase.EndOfFrame);
            inEndOfFrame = false;
            ProcessDestroys();
            PlayerPrefs.Flush();
            Compact();
        }

        /// <summary>Runs frames of the given step until the given number of seconds has passed.</summary>
        public static void Run(float seconds, float step = 1f / 30f)
        {
            for (float t = 0f; t < seconds - 1e-5f; t += step) Step(step);
        }

        /// <summary>Ends the world (each script's OnDisable and OnDestroy) and clears time, input, scenes and counters.</summary>
        public static void Reset()
        {
            // The old world ends as the engine ends a game: its scripts get OnDisable and OnDestroy, so
            // what they registered outside the world (event listeners) is let go.
            foreach (GameObject go in liveObjects.ToArray())
            {
                if (Object.IsAlive(go) && ReferenceEquals(go.transform.parent, null)) DestroyNow(go);
            }
            foreach (GameObject go in liveObjects.ToArray()) MarkDestroyed(go);
            liveObjects.Clear();
            scripts.Clear();
            coroutines.Clear();
            delayedCalls.Clear();
            pendingDestroys.Clear();
            exceptions.Clear();
            fixedAccumulator = 0f;
            Time.ResetClock();
            Input.ResetState();
            SceneManagement.SceneManager.ResetScenes();
            Resources.ClearCache();
            PlayerPrefs.Reload();
            Physics.ResetContacts();
            RenderSettings.ResetSettings();
        }

        /// <summary>Tells the stand-in which root components a scene holds; loading the scene creates them.</summary>
        public static void DefineScene(string sceneName, params Type[] rootComponents)
        {
            SceneManagement.SceneManager.Define(sceneName, rootComponents.Select(t => new SceneManagement.SceneRoot(t)).ToArray());
        }

        /// <summary>Tells the stand-in a scene's roots, each with child objects of its own.</summary>
        public static void DefineScene(string sceneName, params SceneManagement.SceneRoot[] roots)
        {
            SceneManagement.SceneManager.Define(sceneName, roots);
        }

        /// <summary>Tells the stand-in the project's own layers, from layer 8 on, after the engine's built-in ones.</summary>
        public static void DefineLayers(params string[] layerNames)
        {
            LayerMask.Define(layerNames);
        }

        // ---------------------------------------------------------------- registry

        internal static void MakeLive(GameObject go)
        {
            if (go.isLive) return;
            go.isLive = true;
            liveObjects.Add(go);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb) scripts.Add(mb);
            }
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in liveObjects.ToArray())
            {
                if (Object.IsAlive(go)) yield return go;
            }
        }

        internal static IEnumerable<Object> FindLiveObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (Component c in go.components.ToArray())
                {
                    if (Object.IsAlive(c) && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        private static void Compact()
        {
            liveObjects.RemoveAll(go => !Object.IsAlive(go));
            scripts.RemoveAll(mb => !Object.IsAlive(mb));
            coroutines.RemoveAll(c => c.finished);
            delayedCalls.RemoveAll(d => d.cancelled);
        }

        // ---------------------------------------------------------------- life cycle

        internal static void OnComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            scripts.Add(mb);
            if (c.gameObject.activeInHierarchy) Activate(mb);
        }

        internal static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && Object.IsAlive(mb)) Activate(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (go.activeInHierarchy && child.gameObject.activeSelf && Object.IsAlive(child)) ActivateTree(child.gameObject);
            }
        }

        private static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && Object.IsAlive(mb))
                {
                    Deactivate(mb);
                    StopCoroutines(mb, co => true);
                }
                else if (c is Animator animator && Object.IsAlive(animator))
                {
                    animator.ClearControllerState();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && Object.IsAlive(child)) DeactivateTree(child.gameObject);
            }
        }

        private static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake");
            }
            if (Object.IsAlive(mb) && mb.enabled && !mb.onEnableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                CallMessage(mb, "OnEnable");
            }
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            CallMessage(mb, "OnDisable");
        }

        internal static void OnHierarchyActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.isLive) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) ActivateTree(go); else DeactivateTree(go);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b.gameObject == null || !b.gameObject.isLive || !b.gameObject.activeInHierarchy) return;
            if (mb.enabled) Activate(mb); else Deactivate(mb);
        }

        // ---------------------------------------------------------------- destruction

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void ProcessDestroys()
        {
            if (pendingDestroys.Count == 0) return;
            KeyValuePair<Object, float>[] due = pendingDestroys.Where(p => p.Value <= Time.time + 1e-6f).ToArray();
            pendingDestroys.RemoveAll(p => p.Value <= Time.time + 1e-6f);
            foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go)
            {
                if (go.isLive && go.activeInHierarchy) DeactivateTree(go);
                CallOnDestroy(go);
                go.transform.Unlink();
                MarkDestroyed(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Deactivate(mb);
                    if (mb.awoken) CallMessage(mb, "OnDestroy");
                    StopCoroutines(mb, co => true);
                    CancelInvokes(mb, null);
                }
                c.gameObject?.components.Remove(c);
                c.isDestroyed = true;
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        private static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && Object.IsAlive(mb) && mb.awoken) CallMessage(mb, "OnDestroy");
            }
            foreach (Transform child in go.transform.children.ToArray()) CallOnDestroy(child.gameObject);
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, co => true);
                    CancelInvokes(mb, null);
                }
                c.isDestroyed = true;
            }
            go.isDestroyed = true;
        }

        // ---------------------------------------------------------------- messages

        /// <summary>The script method of that name the engine would call, with no argument or one that takes the value.</summary>
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            Type argType = value?.GetType();
            if (messageCache.TryGetValue((type, name, argType), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                MethodInfo noArg = null, oneArg = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) noArg = m;
                    else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) oneArg = m;
                }
                found = value != null ? oneArg ?? noArg : noArg ?? oneArg;
            }
            messageCache[(type, name, argType)] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                if (args == null && m.GetParameters().Length == 1) args = new object[] { null };
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                LogException(e);
            }
            return null;
        }

        private static void CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMessage(mb.GetType(), name, null);
            if (m == null || m.GetParameters().Length != 0) return;
            object result = Call(mb, m, null);
            if (result is IEnumerator routine && Object.IsAlive(mb) && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine, null);
        }

        private static void RunMessage(string name)
        {
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (Object.IsAlive(mb) && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) CallMessage(mb, name);
            }
        }

        internal static void LogException(Exception e)
        {
            exceptions.Add(e);
            Debug.WriteLog(LogType.Exception, e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Advance(co, Phase.Update);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, owner) && !co.finished && which(co)) co.finished = true;
            }
        }

        private static void Advance(Coroutine co, Phase phase)
        {
            while (!co.finished)
            {
                if (co.stack.Count == 0) { co.finished = true; return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    co.finished = true;
                    return;
                }
                if (co.finished) return;
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.current = y;
                co.yieldFrame = Time.frameCount;
                co.yieldedAtEndOfFrame = phase == Phase.EndOfFrame || inEndOfFrame;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        private static bool Ready(Coroutine co, Phase phase)
        {
            object y = co.current;
            switch (y)
            {
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame && !(co.yieldedAtEndOfFrame && co.yieldFrame == Time.frameCount);
                case WaitForFixedUpdate _:
                    return phase == Phase.Fixed;
                default:
                    if (phase != Phase.Update || Time.frameCount <= co.yieldFrame) return false;
                    switch (y)
                    {
                        case WaitForSeconds _: return Time.time + 1e-5f >= co.resumeAt;
                        case CustomYieldInstruction c: return !c.keepWaiting;
                        case AsyncOperation op: return op.isDone;
                        case Coroutine other: return other.finished;
                        default: return true;
                    }
            }
        }

        private static void ResumeCoroutines(Phase phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished) continue;
                if (!Object.IsAlive(co.owner) || !co.owner.gameObject.activeInHierarchy) { co.finished = true; continue; }
                if (Ready(co, phase)) Advance(co, phase);
            }
        }

        // ---------------------------------------------------------------- delayed calls

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float repeatRate)
        {
            delayedCalls.Add(new DelayedCall { owner = owner, methodName = methodName, dueTime = Time.time + delay, repeatRate = repeatRate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (DelayedCall d in delayedCalls)
            {
                if (ReferenceEquals(d.owner, owner) && (methodName == null || d.methodName == methodName)) d.cancelled = true;
            }
        }

        private static void RunDelayedCalls()
        {
            foreach (DelayedCall d in delayedCalls.ToArray())
            {
                if (d.cancelled) continue;
                if (!Object.IsAlive(d.owner)) { d.cancelled = true; continue; }
                if (Time.time + 1e-5f < d.dueTime) continue;
                if (d.repeatRate > 0f) d.dueTime += d.repeatRate; else d.cancelled = true;
                MethodInfo m = FindMessage(d.owner.GetType(), d.methodName, null);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError($"Trying to Invoke method: {d.owner.GetType().Name}.{d.methodName} couldn't be called.");
                    d.cancelled = true;
                    continue;
                }
                Call(d.owner, m, null);
            }
        }
    }
}
