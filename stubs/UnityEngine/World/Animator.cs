// Stand-in for Unity's Animator and its controller (UnityEngine), headless: keeps the parameters
// and the current state, plays each state for its placeholder length on simulated time, fires the
// state's events by SendMessage and takes the parameter-driven transitions each frame. Clips are
// art: a scene builder describes the states, events and transitions in an AnimatorController.
// Also the legacy Animation component, which plays nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>What the editor's state machine would hold, as a scene builder fills it: the
    /// parameters with their defaults, the states (length, loop, events) and the transitions.</summary>
    public class AnimatorController : RuntimeAnimatorController
    {
        /// <summary>The state entered on start and on Rebind; the first state added unless set.</summary>
        public string defaultState;
        public List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
        public List<AnimatorControllerState> states = new List<AnimatorControllerState>();
        public List<AnimatorControllerTransition> transitions = new List<AnimatorControllerTransition>();

        public AnimatorController()
        {
            name = "";
        }

        public AnimatorControllerState AddState(string stateName, float length = 1f, bool loop = false)
        {
            var state = new AnimatorControllerState { name = stateName, length = length, loop = loop };
            states.Add(state);
            if (defaultState == null)
                defaultState = stateName;
            return state;
        }

        /// <summary>from null is "any state"; each condition is a parameter and the value it must
        /// have (bool, int or float), or no value for a trigger, which the transition consumes.</summary>
        public AnimatorControllerTransition AddTransition(string from, string to, params AnimatorControllerCondition[] conditions)
        {
            var transition = new AnimatorControllerTransition { from = from, to = to, conditions = new List<AnimatorControllerCondition>(conditions) };
            transitions.Add(transition);
            return transition;
        }

        public void AddParameter(string parameterName, AnimatorControllerParameterType type, float defaultValue = 0f)
        {
            parameters.Add(new AnimatorControllerParameter
            {
                name = parameterName,
                type = type,
                defaultFloat = defaultValue,
                defaultInt = (int)defaultValue,
                defaultBool = defaultValue != 0f
            });
        }

        public AnimatorControllerState Find(string stateName)
        {
            if (stateName != null && stateName.StartsWith("Base Layer.", StringComparison.Ordinal))
                stateName = stateName.Substring("Base Layer.".Length);
            return states.Find(s => s.name == stateName);
        }
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public float defaultFloat;
        public int defaultInt;
        public bool defaultBool;
    }

    public class AnimatorControllerState
    {
        public string name;
        /// <summary>Seconds the state's clip lasts.</summary>
        public float length = 1f;
        /// <summary>Starts over when its length has passed; else it stays at its end.</summary>
        public bool loop;
        /// <summary>A state entered when this one has played to its end (Unity's exit-time transition), or null.</summary>
        public string next;
        public float speed = 1f;
        /// <summary>A float parameter that multiplies the speed (Unity's speed multiplier), or null.</summary>
        public string speedParameter;
        /// <summary>The clip ends by turning its object off (a clip's IsActive curve).</summary>
        public bool deactivateAtEnd;
        public List<AnimatorControllerEvent> events = new List<AnimatorControllerEvent>();

        /// <summary>An animation event: functionName is sent to the Animator's object at time seconds,
        /// with parameter (string, int, float or Object) when the method takes one.</summary>
        public AnimatorControllerState AddEvent(float time, string functionName, object parameter = null)
        {
            events.Add(new AnimatorControllerEvent { time = time, functionName = functionName, parameter = parameter });
            return this;
        }
    }

    public class AnimatorControllerEvent
    {
        public float time;
        public string functionName;
        public object parameter;
    }

    public class AnimatorControllerTransition
    {
        /// <summary>The state it leaves, or null for any state.</summary>
        public string from;
        public string to;
        public List<AnimatorControllerCondition> conditions = new List<AnimatorControllerCondition>();
    }

    public class AnimatorControllerCondition
    {
        public string parameter;
        /// <summary>bool, int or float to equal; null for a trigger.</summary>
        public object value;

        public AnimatorControllerCondition() { }

        public AnimatorControllerCondition(string parameter, object value = null)
        {
            this.parameter = parameter;
            this.value = value;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName, float normalizedTime, float length, float speed)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
            this.length = length;
            this.speed = speed;
        }

        /// <summary>Time in the state by the state's length: past 1 once played through (the
        /// integer part counts the loops).</summary>
        public float normalizedTime { get; }
        public float length { get; }
        public float speed { get; }

        public bool IsName(string name)
        {
            return stateName != null && (name == stateName || name == "Base Layer." + stateName);
        }
    }

    public class Animator : Behaviour, IEngineUpdate
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] AnimatorUpdateMode m_UpdateMode;

        /// <summary>Slack for event times against the frames' summed float time.</summary>
        const float Epsilon = 1e-4f;

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        AnimatorControllerState current;
        float time;
        int loops;
        bool[] fired = new bool[0];
        int entries;
        int lastSeenFrame = -10;

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get { return m_UpdateMode; } set { m_UpdateMode = value; } }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                lastSeenFrame = -10;
            }
        }

        AnimatorController Controller { get { return m_Controller as AnimatorController; } }

        /// <summary>Whether the Animator runs now. Coming on (first, or again after being disabled or
        /// inactive) resets it to the controller's defaults, as Unity's Animator does.</summary>
        bool Wake()
        {
            if (!isActiveAndEnabled)
                return false;
            if (lastSeenFrame < Time.frameCount - 1)
                Rebind();
            lastSeenFrame = Time.frameCount;
            return true;
        }

        /// <summary>The parameters back to their defaults and the default state from its start.</summary>
        public void Rebind()
        {
            bools.Clear();
            ints.Clear();
            floats.Clear();
            current = null;
            var controller = Controller;
            if (controller == null)
                return;
            foreach (var p in controller.parameters)
            {
                if (p.type == AnimatorControllerParameterType.Float)
                    floats[p.name] = p.defaultFloat;
                else if (p.type == AnimatorControllerParameterType.Int)
                    ints[p.name] = p.defaultInt;
                else
                    bools[p.name] = p.type == AnimatorControllerParameterType.Bool && p.defaultBool;
            }
            var state = controller.Find(controller.defaultState);
            if (state != null)
                Enter(state, 0f);
        }

        // ---------------------------------------------------------------- parameters

        public void SetBool(string name, bool value)
        {
            Wake();
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            Wake();
            return bools.TryGetValue(name, out var v) && v;
        }

        public void SetInteger(string name, int value)
        {
            Wake();
            ints[name] = value;
        }

        public int GetInteger(string name)
        {
            Wake();
            return ints.TryGetValue(name, out var v) ? v : 0;
        }

        public void SetFloat(string name, float value)
        {
            Wake();
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            Wake();
            return floats.TryGetValue(name, out var v) ? v : 0f;
        }

        /// <summary>Stays set until a transition consumes it or ResetTrigger.</summary>
        public void SetTrigger(string name)
        {
            Wake();
            bools[name] = true;
        }

        public void ResetTrigger(string name)
        {
            Wake();
            bools[name] = false;
        }

        // ---------------------------------------------------------------- states

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        /// <summary>Enters the state at normalizedTime; without a time, a state already playing goes on.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Wake();
            var controller = Controller;
            if (controller == null)
                return;
            var state = controller.Find(stateName);
            if (state == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found (" + stateName + " on " + name + ")");
                return;
            }
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (state == current)
                    return;
                normalizedTime = 0f;
            }
            Enter(state, normalizedTime * state.length);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Wake();
            if (current == null)
                return new AnimatorStateInfo(null, 0f, 0f, 1f);
            return new AnimatorStateInfo(current.name, current.length > 0f ? loops + time / current.length : 1f, current.length, StateSpeed());
        }

        float StateSpeed()
        {
            float multiplier = 1f;
            if (current.speedParameter != null && floats.TryGetValue(current.speedParameter, out var v))
                multiplier = v;
            return current.speed * multiplier;
        }

        /// <summary>Events before the start time (after it, when playing backwards) count as passed.</summary>
        void Enter(AnimatorControllerState state, float startTime)
        {
            current = state;
            time = startTime;
            loops = 0;
            entries++;
            bool backwards = speed * StateSpeed() < 0f;
            fired = new bool[state.events.Count];
            for (int i = 0; i < fired.Length; i++)
                fired[i] = backwards ? state.events[i].time > startTime + Epsilon : state.events[i].time < startTime - Epsilon;
        }

        // ---------------------------------------------------------------- each frame

        void IEngineUpdate.EngineUpdate()
        {
            if (!Wake() || current == null)
                return;
            TakeTransition();
            float dt = m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            Advance(dt * speed * StateSpeed());
        }

        /// <summary>The first transition whose conditions hold: from any state first, then from the
        /// current one. An any-state transition re-enters the current state only on a trigger.</summary>
        void TakeTransition()
        {
            var controller = Controller;
            foreach (bool anyState in new[] { true, false })
                foreach (var t in controller.transitions)
                {
                    if (anyState ? t.from != null : t.from != current.name)
                        continue;
                    if (anyState && t.to == current.name && !t.conditions.Exists(c => c.value == null))
                        continue;
                    if (!t.conditions.TrueForAll(Holds))
                        continue;
                    var target = controller.Find(t.to);
                    if (target == null)
                        continue;
                    foreach (var c in t.conditions)
                        if (c.value == null)
                            bools[c.parameter] = false;
                    Enter(target, 0f);
                    return;
                }
        }

        bool Holds(AnimatorControllerCondition c)
        {
            switch (c.value)
            {
                case null:
                    return bools.TryGetValue(c.parameter, out var trigger) && trigger;
                case bool b:
                    return bools.TryGetValue(c.parameter, out var v) ? v == b : !b;
                case int i:
                    return (ints.TryGetValue(c.parameter, out var n) ? n : 0) == i;
                default:
                    float f = Convert.ToSingle(c.value);
                    return Mathf.Approximately(floats.TryGetValue(c.parameter, out var x) ? x : 0f, f);
            }
        }

        /// <summary>Moves the state's time on, firing the events passed on the way; a looping state
        /// starts over at its end, a finished state goes on to its next one.</summary>
        void Advance(float delta)
        {
            var state = current;
            int entry = entries;
            time += delta;
            bool backwards = delta < 0f;
            if (state.loop && state.length > 0f)
            {
                while (backwards ? time < 0f : time >= state.length)
                {
                    if (!Fire(backwards ? 0f : state.length, backwards) || entry != entries)
                        return;
                    time += backwards ? state.length : -state.length;
                    loops += backwards ? -1 : 1;
                    for (int i = 0; i < fired.Length; i++)
                        fired[i] = false;
                }
            }
            if (!Fire(time, backwards) || entry != entries)
                return;
            if (!state.loop && !backwards && time >= state.length - Epsilon && state.deactivateAtEnd)
                gameObject.SetActive(false);
            else if (!state.loop && !backwards && time >= state.length - Epsilon && state.next != null)
            {
                var next = Controller.Find(state.next);
                if (next != null)
                    Enter(next, 0f);
            }
        }

        /// <summary>Sends the events not yet fired up to time; false once an event has left the
        /// Animator off or in another state.</summary>
        bool Fire(float upTo, bool backwards)
        {
            var state = current;
            int entry = entries;
            for (int i = 0; i < state.events.Count; i++)
            {
                var e = state.events[i];
                if (fired[i] || (backwards ? e.time < upTo - Epsilon : e.time > upTo + Epsilon))
                    continue;
                fired[i] = true;
                gameObject.SendMessage(e.functionName, e.parameter, SendMessageOptions.DontRequireReceiver);
                if (entry != entries || destroyed || !isActiveAndEnabled)
                    return false;
            }
            return true;
        }
    }
}

namespace UnityEngine
{
    /// <summary>The legacy Animation component: the scripts only look it up; it plays nothing.</summary>
    public sealed class Animation : Behaviour
    {
    }
}
