// Stand-in for PlayMaker (HutongGames.PlayMaker): the state-machine component with named variables and
// named states. SendEvent follows the active state's transition for that event (or a global transition),
// SetState jumps to a state by name. The machines themselves were authored in the engine's editor and
// are not in the project, so a component starts with the variables and states its owner gives it (a
// prefab's data). Of the editor's actions a state holds the plainest: a wait, after which the state
// sends FINISHED, messages sent to the machine's object and bool variables set as the state is entered,
// and objects below the machine's object shown while the state is active.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class NamedVariable
    {
        public string Name;
    }

    public class FsmBool : NamedVariable { public bool Value; }

    public class FsmInt : NamedVariable { public int Value; }

    public class FsmFloat : NamedVariable { public float Value; }

    public class FsmVector3 : NamedVariable { public Vector3 Value; }

    public class FsmGameObject : NamedVariable { public GameObject Value; }

    public class FsmEnum : NamedVariable { public Enum Value; }

    /// <summary>
    /// The machine's variables, by kind; Find* gives null for a name the machine does not hold. Each
    /// machine holds its own: a machine copied from a prefab has copies of the prefab's variables.
    /// </summary>
    public class FsmVariables
    {
        private readonly PlayMakerFSM fsm;

        internal FsmVariables(PlayMakerFSM fsm) { this.fsm = fsm; }

        private static T Find<T>(T[] variables, string name) where T : NamedVariable
        {
            foreach (T v in variables)
                if (v != null && v.Name == name) return v;
            return null;
        }

        public FsmBool FindFsmBool(string name) { return Find(fsm.BoolVariables, name); }
        public FsmInt FindFsmInt(string name) { return Find(fsm.IntVariables, name); }
        public FsmFloat FindFsmFloat(string name) { return Find(fsm.FloatVariables, name); }
        public FsmVector3 FindFsmVector3(string name) { return Find(fsm.Vector3Variables, name); }
        public FsmGameObject FindFsmGameObject(string name) { return Find(fsm.GameObjectVariables, name); }
        public FsmEnum FindFsmEnum(string name) { return Find(fsm.EnumVariables, name); }
    }

    public class FsmTransition
    {
        public string EventName;
        public string ToState;
    }

    public class FsmState
    {
        public string Name;
        public FsmTransition[] Transitions = new FsmTransition[0];
        /// <summary>Seconds the state waits before it sends FINISHED; 0 waits for no time and sends nothing.</summary>
        public float Wait;
        /// <summary>Methods called on the scripts of the machine's object as the state is entered.</summary>
        public string[] SendMessages = new string[0];
        /// <summary>Bool variables of the machine set to these values as the state is entered.</summary>
        public FsmBool[] SetBools = new FsmBool[0];
        /// <summary>Objects below the machine's object (by path) activated as the state is entered, deactivated as it is left.</summary>
        public string[] ActivateObjects = new string[0];
    }

    public class PlayMakerFSM : MonoBehaviour
    {
        public FsmBool[] BoolVariables = new FsmBool[0];
        public FsmInt[] IntVariables = new FsmInt[0];
        public FsmFloat[] FloatVariables = new FsmFloat[0];
        public FsmVector3[] Vector3Variables = new FsmVector3[0];
        public FsmGameObject[] GameObjectVariables = new FsmGameObject[0];
        public FsmEnum[] EnumVariables = new FsmEnum[0];
        public FsmVariables FsmVariables { get { return new FsmVariables(this); } }
        public FsmState[] FsmStates = new FsmState[0];
        /// <summary>Transitions taken from any state.</summary>
        public FsmTransition[] GlobalTransitions = new FsmTransition[0];
        public string StartState = "";

        private string activeStateName;
        private float timeInState;

        /// <summary>The start state (or the first state) until an event or SetState moves it on.</summary>
        public string ActiveStateName
        {
            get
            {
                if (activeStateName == null)
                    activeStateName = !string.IsNullOrEmpty(StartState) ? StartState : FsmStates.Length > 0 ? FsmStates[0].Name : "";
                return activeStateName;
            }
        }

        /// <summary>A machine that is not running (disabled, or its object inactive) takes no events.</summary>
        public void SendEvent(string eventName)
        {
            if (!isActiveAndEnabled) return;
            foreach (FsmState state in FsmStates)
                if (state.Name == ActiveStateName)
                    foreach (FsmTransition t in state.Transitions)
                        if (t.EventName == eventName) { SetState(t.ToState); return; }
            foreach (FsmTransition t in GlobalTransitions)
                if (t.EventName == eventName) { SetState(t.ToState); return; }
        }

        public void SetState(string stateName)
        {
            foreach (FsmState state in FsmStates)
            {
                if (state.Name != stateName) continue;
                ActivateObjectsOf(ActiveStateName, false);
                activeStateName = stateName;
                timeInState = 0;
                foreach (FsmBool set in state.SetBools)
                {
                    FsmBool variable = FsmVariables.FindFsmBool(set.Name);
                    if (variable != null) variable.Value = set.Value;
                }
                ActivateObjectsOf(stateName, true);
                foreach (string message in state.SendMessages) gameObject.SendMessage(message);
                return;
            }
        }

        private void ActivateObjectsOf(string stateName, bool active)
        {
            foreach (FsmState state in FsmStates)
            {
                if (state.Name != stateName) continue;
                foreach (string path in state.ActivateObjects)
                {
                    Transform found = transform.Find(path);
                    if (found != null) found.gameObject.SetActive(active);
                }
            }
        }

        /// <summary>A machine starts from its start state each time it is enabled (its object too).</summary>
        private void OnEnable()
        {
            activeStateName = null;
            timeInState = 0;
        }

        /// <summary>A machine that stops leaves its state: the objects the state shows are hidden.</summary>
        private void OnDisable()
        {
            if (activeStateName != null) ActivateObjectsOf(activeStateName, false);
        }

        private void Update()
        {
            foreach (FsmState state in FsmStates)
            {
                if (state.Name != ActiveStateName || state.Wait <= 0) continue;
                timeInState += Time.deltaTime;
                if (timeInState >= state.Wait) SendEvent("FINISHED");
                return;
            }
        }
    }
}
