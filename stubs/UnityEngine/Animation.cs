// Stand-in for the engine (UnityEngine): Animator and Animation keep the state, the parameters and
// the normalized time (one second a clip). Nothing is drawn, no state machine runs and no animation
// event fires.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum AvatarIKGoal
    {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal float time;
        internal float stateLength;
        internal bool looping;

        public int fullPathHash => Animator.StringToHash("Base Layer." + stateName);
        public int shortNameHash => Animator.StringToHash(stateName ?? "");
        public int nameHash => fullPathHash;
        public int tagHash => 0;
        public float normalizedTime => stateLength > 0 ? time / stateLength : 0f;
        public float length => stateLength;
        public float speed => 1f;
        public float speedMultiplier => 1f;
        public bool loop => looping;

        public bool IsName(string name) => name == stateName || name == "Base Layer." + stateName;
        public bool IsTag(string tag) => false;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour, IFrameUpdated
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();
        private string stateName = "";
        private float stateTime;
        private float[] layerWeights = new float[] { 1f, 0f, 0f, 0f };

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool isInitialized => true;
        public bool hasBoundPlayables => false;
        public int layerCount => 1;
        public Vector3 deltaPosition => Vector3.zero;
        public Quaternion deltaRotation => Quaternion.identity;

        /// <summary>The state the animator is in, for the stand-in's callers.</summary>
        public string CurrentStateName => stateName;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return h;
            }
        }

        private T GetParam<T>(string name) => parameters.TryGetValue(name, out object v) && v is T t ? t : default(T);

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetBool(int id, bool value) { parameters["#" + id] = value; }
        public bool GetBool(string name) => GetParam<bool>(name);
        public bool GetBool(int id) => GetParam<bool>("#" + id);
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { parameters[name] = value; }
        public void SetFloat(int id, float value) { parameters["#" + id] = value; }
        public float GetFloat(string name) => GetParam<float>(name);
        public float GetFloat(int id) => GetParam<float>("#" + id);
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetInteger(int id, int value) { parameters["#" + id] = value; }
        public int GetInteger(string name) => GetParam<int>(name);
        public int GetInteger(int id) => GetParam<int>("#" + id);
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetTrigger(int id) { parameters["#" + id] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void ResetTrigger(int id) { parameters["#" + id] = false; }
        public bool IsParameterControlledByCurve(string name) => false;
        public bool IsParameterControlledByCurve(int id) => false;

        /// <summary>Whether a trigger is set and not reset, for the stand-in's callers.</summary>
        public bool IsTriggerSet(string name) => GetParam<bool>(name);

        public void Play(string name) { Play(name, -1, 0f); }
        public void Play(string name, int layer) { Play(name, layer, 0f); }

        public void Play(string name, int layer, float normalizedTime)
        {
            stateName = name ?? "";
            stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { stateTime = normalizedTime; }

        public void CrossFade(string name, float normalizedTransitionDuration) { Play(name, -1, 0f); }
        public void CrossFade(string name, float normalizedTransitionDuration, int layer) { Play(name, layer, 0f); }
        public void CrossFade(string name, float normalizedTransitionDuration, int layer, float normalizedTime) { Play(name, layer, normalizedTime); }
        public void CrossFadeInFixedTime(string name, float fixedTransitionDuration) { Play(name, -1, 0f); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = stateName, time = stateTime, stateLength = 1f, looping = false };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = "", stateLength = 1f };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        public bool IsInTransition(int layerIndex) => false;
        public bool HasState(int layerIndex, int stateID) => true;
        public float GetLayerWeight(int layerIndex) => layerWeights[Mathf.Clamp(layerIndex, 0, 3)];
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[Mathf.Clamp(layerIndex, 0, 3)] = weight; }
        public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;
        public void Rebind() { stateName = ""; stateTime = 0f; }

        /// <summary>When its object is deactivated the controller's state and parameters are cleared (keepAnimatorStateOnDisable is false).</summary>
        internal void ClearControllerState() { stateName = ""; stateTime = 0f; parameters.Clear(); }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => transform;

        /// <summary>Moves the state's time on by the given seconds.</summary>
        public void Update(float deltaTime) { stateTime += deltaTime * speed; }

        void IFrameUpdated.EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            if (enabled) Update(updateMode == AnimatorUpdateMode.UnscaledTime ? unscaledDeltaTime : deltaTime);
        }
    }

    public enum HumanBodyBones
    {
        Hips = 0,
        Head = 10,
        LeftHand = 17,
        RightHand = 18
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        private readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

        /// <summary>Blank clips last one second.</summary>
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public bool isLooping => wrapMode == WrapMode.Loop;
        public bool empty => true;
        public AnimationEvent[] events { get { return eventList.ToArray(); } set { eventList.Clear(); eventList.AddRange(value); } }

        [Obsolete]
        public float apparentSpeed => 1f;

        public void AddEvent(AnimationEvent evt) { eventList.Add(evt); }
        public void SampleAnimation(GameObject go, float time) { }
    }

    public sealed class AnimationState
    {
        internal AnimationClip clipValue;

        public string name { get; set; }
        public AnimationClip clip => clipValue;
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length => clipValue != null ? clipValue.length : 1f;
        public int layer { get; set; }

        public float normalizedTime
        {
            get { return length > 0 ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    /// <summary>The legacy animation component: named states that play for their clip's length.</summary>
    public sealed class Animation : Behaviour, IEnumerable, IFrameUpdated
    {
        private List<AnimationState> states = new List<AnimationState>();
        private AnimationClip defaultClip;

        public AnimationClip clip
        {
            get { return defaultClip; }
            set { defaultClip = value; if (value != null) State(value.name, value); }
        }

        public WrapMode wrapMode { get; set; }
        public bool playAutomatically { get; set; } = true;
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }

        public bool isPlaying => states.Exists(s => s.enabled);

        public AnimationState this[string name] => State(name, null);

        private AnimationState State(string name, AnimationClip c)
        {
            name = name ?? "";
            AnimationState s = states.Find(x => x.name == name);
            if (s == null)
            {
                s = new AnimationState { name = name, clipValue = c ?? new AnimationClip { name = name }, wrapMode = wrapMode };
                states.Add(s);
            }
            else if (c != null) s.clipValue = c;
            return s;
        }

        public void AddClip(AnimationClip c, string newName) { State(newName, c); }
        public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }
        public AnimationClip GetClip(string name) => states.Find(s => s.name == name)?.clipValue;
        public int GetClipCount() => states.Count;

        public bool Play() => defaultClip != null ? Play(defaultClip.name) : (states.Count > 0 && Play(states[0].name));
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);

        public bool Play(string animation, PlayMode mode)
        {
            foreach (AnimationState other in states) other.enabled = false;
            AnimationState s = State(animation, null);
            s.enabled = true;
            s.time = s.speed < 0 ? s.length : 0f;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        public AnimationState PlayQueued(string animation) { if (!isPlaying) Play(animation); return State(animation, null); }
        public AnimationState PlayQueued(string animation, QueueMode queue) => PlayQueued(animation);
        public bool IsPlaying(string name) => states.Exists(s => s.name == name && s.enabled);
        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = states.Find(x => x.name == name); if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = states.Find(x => x.name == name); if (s != null) s.time = 0f; }
        public void Sample() { }
        public void Blend(string animation) { }

        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();

        void IFrameUpdated.EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            if (!enabled) return;
            foreach (AnimationState s in states)
            {
                if (!s.enabled) continue;
                s.time += deltaTime * s.speed;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : (s.clipValue.wrapMode != WrapMode.Default ? s.clipValue.wrapMode : wrapMode);
                bool ended = s.speed >= 0 ? s.time >= s.length : s.time <= 0f;
                if (!ended) continue;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong) s.time = s.speed >= 0 ? s.time - s.length : s.time + s.length;
                else if (mode == WrapMode.ClampForever) s.time = s.speed >= 0 ? s.length : 0f;
                else { s.enabled = false; s.time = s.speed >= 0 ? s.length : 0f; }
            }
        }
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }
}
