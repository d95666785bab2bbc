// Stand-in for the finite state machine asset of namespace StateMachine (IStateMachine and
// StateTransition stay in src/StateMachine/BaseSM.cs): StateMachine<T>, StateMapping and
// StateMachineRunner. An enum state S calls the owner's methods S_Enter, S_Update, S_FixedUpdate,
// S_LateUpdate and S_Exit; an S_Enter that returns IEnumerator runs as a coroutine of the owner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StateMachine
{
    /// <summary>A state machine over the values of the enum T, driven each frame by the
    /// StateMachineRunner on its owner's object.</summary>
    public class StateMachine<T> : IStateMachine, IStateMachineDriven where T : struct, Enum
    {
        readonly MonoBehaviour component;
        readonly Dictionary<T, StateMapping> lookup = new Dictionary<T, StateMapping>();
        StateMapping current;
        bool inTransition;
        bool hasQueued;
        T queued;
        Coroutine enterRoutine;

        StateMachine(MonoBehaviour component)
        {
            this.component = component;
            foreach (T value in Enum.GetValues(typeof(T)))
                if (!lookup.ContainsKey(value))
                    lookup[value] = new StateMapping(component, value);
        }

        /// <summary>Creates the machine of T for component and registers it with the
        /// StateMachineRunner of its object (added if missing). It replaces a machine of T that
        /// component had before. No state is entered yet.</summary>
        public static StateMachine<T> Initialize(MonoBehaviour component)
        {
            var runner = component.GetComponent<StateMachineRunner>();
            if (runner == null)
                runner = component.gameObject.AddComponent<StateMachineRunner>();
            var fsm = new StateMachine<T>(component);
            runner.Register(fsm);
            return fsm;
        }

        /// <summary>As Initialize(component), then enters startState.</summary>
        public static StateMachine<T> Initialize(MonoBehaviour component, T startState)
        {
            var fsm = Initialize(component);
            fsm.ChangeState(startState);
            return fsm;
        }

        /// <summary>The current state (the enum's default before the first ChangeState).</summary>
        public T State
        {
            get { return current == null ? default(T) : (T)current.state; }
        }

        public MonoBehaviour Component { get { return component; } }
        public StateMapping CurrentStateMap { get { return current; } }
        public bool IsInTransition { get { return inTransition; } }

        /// <summary>Leaves the current state (its Exit) and enters newState (its Enter), also when
        /// newState is the current state. Asked for while a transition is under way, the change waits
        /// for it: the last one asked for is made when an Enter coroutine ends, or in the runner's next
        /// Update when a plain Enter or Exit asked for it (so a state that asks for itself from its
        /// Enter is entered again once a frame, not in an endless loop).</summary>
        public void ChangeState(T newState)
        {
            if (inTransition)
            {
                queued = newState;
                hasQueued = true;
                return;
            }
            hasQueued = false;
            var next = lookup[newState];
            IEnumerator enter = null;
            inTransition = true;
            try
            {
                if (current != null)
                    current.Exit();
                current = next;
                enter = next.Enter();
            }
            finally
            {
                if (enter == null)
                    inTransition = false;
            }
            if (enter == null)
                return;
            if (!component.gameObject.activeInHierarchy)
            {
                Debug.LogError("State " + newState + " couldn't enter: the game object '" + component.name + "' is inactive!");
                inTransition = false;
                return;
            }
            enterRoutine = component.StartCoroutine(RunEnter(enter));
        }

        IEnumerator RunEnter(IEnumerator enter)
        {
            yield return enter;
            enterRoutine = null;
            inTransition = false;
            if (hasQueued)
                ChangeState(queued);
        }

        bool Alive { get { return component != null; } }

        /// <summary>True if the current state may run its per-frame method now: it has been entered
        /// and no change waits. In Update (apply), a change that waited for a plain Enter or Exit is
        /// made first.</summary>
        bool Ready(bool apply)
        {
            if (!Alive)
                return false;
            if (apply && !inTransition && hasQueued)
                ChangeState(queued);
            return current != null && !inTransition && !hasQueued;
        }

        void IStateMachineDriven.FixedUpdate()
        {
            if (Ready(false))
                current.FixedUpdate();
        }

        void IStateMachineDriven.Update()
        {
            if (Ready(true))
                current.Update();
        }

        void IStateMachineDriven.LateUpdate()
        {
            if (Ready(false))
                current.LateUpdate();
        }

        /// <summary>Stops a running Enter coroutine; the current state stays.</summary>
        void IStateMachineDriven.Abort()
        {
            if (enterRoutine != null && component != null)
                component.StopCoroutine(enterRoutine);
            enterRoutine = null;
            inTransition = false;
        }

        Type IStateMachineDriven.StateType { get { return typeof(T); } }
    }

    /// <summary>What the runner needs of a machine, whatever its enum.</summary>
    internal interface IStateMachineDriven
    {
        MonoBehaviour Component { get; }
        Type StateType { get; }
        void FixedUpdate();
        void Update();
        void LateUpdate();
        void Abort();
    }

    /// <summary>One state of a machine: the owner's methods named after it, found by reflection
    /// (the owner's own methods and the non-private ones it inherits). A missing method does
    /// nothing.</summary>
    public class StateMapping
    {
        public readonly object state;
        readonly object owner;
        readonly MethodInfo enter;
        readonly MethodInfo exit;
        readonly MethodInfo update;
        readonly MethodInfo fixedUpdate;
        readonly MethodInfo lateUpdate;

        public StateMapping(object owner, object state)
        {
            this.owner = owner;
            this.state = state;
            string name = state.ToString();
            enter = Find(owner.GetType(), name + "_Enter");
            exit = Find(owner.GetType(), name + "_Exit");
            update = Find(owner.GetType(), name + "_Update");
            fixedUpdate = Find(owner.GetType(), name + "_FixedUpdate");
            lateUpdate = Find(owner.GetType(), name + "_LateUpdate");
        }

        static MethodInfo Find(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethod && (t == type || !m.IsPrivate))
                        return m;
            return null;
        }

        object Call(MethodInfo m)
        {
            if (m == null)
                return null;
            try
            {
                return m.Invoke(owner, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Runs S_Enter; its IEnumerator if it is a coroutine, else null.</summary>
        public IEnumerator Enter() { return Call(enter) as IEnumerator; }
        public void Exit() { Call(exit); }
        public void Update() { Call(update); }
        public void FixedUpdate() { Call(fixedUpdate); }
        public void LateUpdate() { Call(lateUpdate); }
    }

    /// <summary>Drives the state machines of the components on its object each frame: the
    /// current state's S_FixedUpdate, S_Update and S_LateUpdate.</summary>
    public class StateMachineRunner : MonoBehaviour
    {
        readonly List<IStateMachineDriven> machines = new List<IStateMachineDriven>();

        internal void Register(IStateMachineDriven machine)
        {
            for (int i = machines.Count - 1; i >= 0; i--)
                if (machines[i].Component == (object)machine.Component && machines[i].StateType == machine.StateType)
                {
                    machines[i].Abort();
                    machines.RemoveAt(i);
                }
            machines.Add(machine);
        }

        void FixedUpdate()
        {
            foreach (var m in machines.ToArray())
                m.FixedUpdate();
        }

        void Update()
        {
            foreach (var m in machines.ToArray())
                m.Update();
        }

        void LateUpdate()
        {
            foreach (var m in machines.ToArray())
                m.LateUpdate();
        }

        // Deactivating the object stops the owners' coroutines, so a running Enter is over.
        void OnDisable()
        {
            if (!gameObject.activeInHierarchy)
                foreach (var m in machines)
                    m.Abort();
        }
    }
}
