// Stand-in for PlayMaker (HutongGames.PlayMaker): the state-machine component with named variables and
// named states. SendEvent follows the active state's transition for that event (or a global transition),
// SetState jumps to a state by name. The machines themselves were authored in the engine's editor and
// are not in the project, so a component starts with the variables and states its owner gives it.
using System;
using System.Collections.Generic;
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

    /// <summary>The machine's variables; Find* gives null for a name the machine does not hold.</summary>
    public class FsmVariables
    {
        public List<NamedVariable> Variables = new List<NamedVariable>();

        private T Find<T>(string name) where T : NamedVariable
        {
            foreach (NamedVariable v in Variables)
                if (v is T && v.Name == name) return (T)v;
            return null;
        }

        public FsmBool FindFsmBool(string name) { return Find<FsmBool>(name); }
        public FsmInt FindFsmInt(string name) { return Find<FsmInt>(name); }
        public FsmFloat FindFsmFloat(string name) { return Find<FsmFloat>(name); }
        public FsmVector3 FindFsmVector3(string name) { return Find<FsmVector3>(name); }
        public FsmGameObject FindFsmGameObject(string name) { return Find<FsmGameObject>(name); }
        public FsmEnum FindFsmEnum(string name) { return Find<FsmEnum>(name); }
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
    }

    public class PlayMakerFSM : MonoBehaviour
    {
        public FsmVariables FsmVariables = new FsmVariables();
        public FsmState[] FsmStates = new FsmState[0];
        /// <summary>Transitions taken from any state.</summary>
        public FsmTransition[] GlobalTransitions = new FsmTransition[0];
        public string StartState = "";

        private string activeStateName;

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

        public void SendEvent(string eventName)
        {
            if (!enabled) return;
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
                if (state.Name == stateName) { activeStateName = stateName; return; }
        }
    }
}
