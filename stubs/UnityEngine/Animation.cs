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
        Loop = 2
    }

    public enum AvatarIKGoal
    {
        RightHand = 3
    }

    public enum AnimatorUpdateMode
    {
        UnscaledTime = 2
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal float time;
        internal float stateLength;
        internal bool looping;
        public float normalizedTime => stateLength > 0 ? time / stateLength : 0f;
        public float length => stateLength;
        public float speed => 1f;
        public bool loop => looping;

        public bool IsName(string name) => name == stateName || name == "Base Layer." + stateName;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour, IFrameUpdated
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();
        private string stateName = "";
        private float stateTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }

        private T GetParam<T>(string name) => parameters.TryGetValue(name, out object v) && v is T t ? t : default(T);

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetBool(int id, bool value) { parameters["#" + id] = value; }
        public bool GetBool(string name) => GetParam<bool>(name);
        public bool GetBool(int id) => GetParam<bool>("#" + id);
        public void SetFloat(string name, float value) { parameters[name] = value; }
        /// <summary>
        /// This stub sets the value at once and ignores dampTime and deltaTime, while Unity moves
        /// the parameter toward the value over the damping time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { parameters[name] = value; }
        public void SetFloat(int id, float value) { parameters["#" + id] = value; }
        public float GetFloat(string name) => GetParam<float>(name);
        public float GetFloat(int id) => GetParam<float>("#" + id);
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetInteger(int id, int value) { parameters["#" + id] = value; }
        /// <summary>
        /// With no state machine here, nothing consumes the trigger, so it stays true until
        /// ResetTrigger; in Unity a transition that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetTrigger(int id) { parameters["#" + id] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void ResetTrigger(int id) { parameters["#" + id] = false; }
        public bool IsParameterControlledByCurve(string name) => false;
        public bool IsParameterControlledByCurve(int id) => false;

        public void Play(string name) { Play(name, -1, 0f); }
        public void Play(string name, int layer) { Play(name, layer, 0f); }

        public void Play(string name, int layer, float normalizedTime)
        {
            stateName = name ?? "";
            stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        /// <summary>
        /// Unlike Unity, which switches to the state with this hash, this stub keeps the current
        /// state name and only resets the time.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { stateTime = normalizedTime; }

        /// <summary>
        /// This stub ignores the layer and always reports a one-second, non-looping state, while
        /// Unity gives the playing state's own clip length and loop setting.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = stateName, time = stateTime, stateLength = 1f, looping = false };

        /// <summary>When its object is deactivated the controller's state and parameters are cleared (keepAnimatorStateOnDisable is false).</summary>
        internal void ClearControllerState() { stateName = ""; stateTime = 0f; parameters.Clear(); }
        /// <summary>Puts the controller back to its default state, as a fresh enable does.</summary>
        public void Rebind() { ClearControllerState(); }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }

        /// <summary>Moves the state's time on by the given seconds.</summary>
        public void Update(float deltaTime) { stateTime += deltaTime * speed; }

        void IFrameUpdated.EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            if (enabled) Update(updateMode == AnimatorUpdateMode.UnscaledTime ? unscaledDeltaTime : deltaTime);
        }
    }

    public sealed class AnimationEvent
    {
        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        private readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

        /// <summary>Blank clips last one second.</summary>
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get { return eventList.ToArray(); } set { eventList.Clear(); eventList.AddRange(value); } }

        [Obsolete]
        public float apparentSpeed => 1f;
    }

    public sealed class AnimationState
    {
        internal AnimationClip clipValue;

        public string name { get; set; }
        public AnimationClip clip => clipValue;
        public bool enabled { get; set; }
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

        public bool Play() => defaultClip != null ? Play(defaultClip.name) : (states.Count > 0 && Play(states[0].name));

        public bool Play(string animation)
        {
            foreach (AnimationState other in states) other.enabled = false;
            AnimationState s = State(animation, null);
            s.enabled = true;
            s.time = s.speed < 0 ? s.length : 0f;
            return true;
        }
        /// <summary>
        /// Unity plays the queued clip once the current ones end, but this stub starts it only when
        /// nothing is playing and otherwise never starts it.
        /// </summary>
        public AnimationState PlayQueued(string animation) { if (!isPlaying) Play(animation); return State(animation, null); }
        public bool IsPlaying(string name) => states.Exists(s => s.name == name && s.enabled);
        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = states.Find(x => x.name == name); if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Sample() { }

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
                if (mode == WrapMode.Loop) s.time = s.speed >= 0 ? s.time - s.length : s.time + s.length;
                else { s.enabled = false; s.time = s.speed >= 0 ? s.length : 0f; }
            }
        }
    }
}
