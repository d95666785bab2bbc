// Stand-in for Unity's events (UnityEngine.Events): UnityAction, UnityEvent and UnityEvent<T0> with
// runtime listeners and the persistent calls the inspector holds (target, method name, argument),
// which Invoke runs by reflection, headless.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>How a persistent call gets its argument: from the event (EventDefined), none (Void),
    /// or the static value kept with the call.</summary>
    public enum PersistentListenerMode { EventDefined = 0, Void = 1, Object = 2, Int = 3, Float = 4, String = 5, Bool = 6 }

    /// <summary>One call wired in the inspector: a method of a target object, with its argument.</summary>
    [Serializable]
    internal class PersistentCall
    {
        /// <summary>
        /// Persistent calls here have no call state, so each one with a target and method runs on
        /// Invoke. In Unity a call can be set to Off, and then it is skipped.
        /// </summary>
        public Object target;
        public string methodName = "";
        public PersistentListenerMode mode;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument = "";
        public bool boolArgument;

        internal object StaticArgument()
        {
            switch (mode)
            {
                case PersistentListenerMode.Object: return objectArgument;
                case PersistentListenerMode.Int: return intArgument;
                case PersistentListenerMode.Float: return floatArgument;
                case PersistentListenerMode.String: return stringArgument;
                case PersistentListenerMode.Bool: return boolArgument;
                default: return null;
            }
        }

        internal Type StaticArgumentType()
        {
            switch (mode)
            {
                // An Object argument is matched by its own runtime type, and a null one only by a
                // method that takes Object. Unity instead keeps the argument type chosen in the
                // inspector, so there a null argument can still fill a narrower parameter.
                case PersistentListenerMode.Object: return objectArgument == null ? typeof(Object) : objectArgument.GetType();
                case PersistentListenerMode.Int: return typeof(int);
                case PersistentListenerMode.Float: return typeof(float);
                case PersistentListenerMode.String: return typeof(string);
                case PersistentListenerMode.Bool: return typeof(bool);
                default: return null;
            }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] readonly List<Delegate> runtimeCalls = new List<Delegate>();

        /// <summary>The argument types Invoke passes.</summary>
        internal abstract Type[] ArgumentTypes();

        public int GetPersistentEventCount() { return persistentCalls.Count; }
        public string GetPersistentMethodName(int index) { return persistentCalls[index].methodName; }
        public Object GetPersistentTarget(int index) { return persistentCalls[index].target; }

        /// <summary>Wires a call as the inspector would, for a scene builder: the method takes the
        /// event's own arguments where the target has such a method, else none.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            // Unity's events have no public method like this. In Unity, persistent calls are added
            // in the editor, through UnityEditor's UnityEventTools.
            var types = ArgumentTypes();
            var mode = types.Length > 0 && FindMethod(target, methodName, types) != null ? PersistentListenerMode.EventDefined : PersistentListenerMode.Void;
            AddPersistent(new PersistentCall { target = target, methodName = methodName, mode = mode });
        }

        public void AddPersistentListener(Object target, string methodName, Object argument)
        {
            AddPersistent(new PersistentCall { target = target, methodName = methodName, mode = PersistentListenerMode.Object, objectArgument = argument });
        }

        public void AddPersistentListener(Object target, string methodName, int argument)
        {
            AddPersistent(new PersistentCall { target = target, methodName = methodName, mode = PersistentListenerMode.Int, intArgument = argument });
        }

        public void AddPersistentListener(Object target, string methodName, float argument)
        {
            AddPersistent(new PersistentCall { target = target, methodName = methodName, mode = PersistentListenerMode.Float, floatArgument = argument });
        }

        public void AddPersistentListener(Object target, string methodName, string argument)
        {
            AddPersistent(new PersistentCall { target = target, methodName = methodName, mode = PersistentListenerMode.String, stringArgument = argument ?? "" });
        }

        public void AddPersistentListener(Object target, string methodName, bool argument)
        {
            AddPersistent(new PersistentCall { target = target, methodName = methodName, mode = PersistentListenerMode.Bool, boolArgument = argument });
        }

        void AddPersistent(PersistentCall call)
        {
            var types = ReferenceEquals(call.target, null) ? null : ParametersFor(call);
            if (types == null || FindMethod(call.target, call.methodName, types) == null)
                throw new ArgumentException("No method " + call.methodName + " for a " + call.mode + " call on " + call.target);
            persistentCalls.Add(call);
        }

        public void RemoveAllListeners() { runtimeCalls.Clear(); }

        internal void AddCall(Delegate call)
        {
            if (call != null)
                runtimeCalls.Add(call);
        }

        internal void RemoveCall(Delegate call)
        {
            runtimeCalls.RemoveAll(d => d.Equals(call));
        }

        /// <summary>Runs the persistent calls, then the runtime listeners present when Invoke began.</summary>
        internal Delegate[] InvokePersistent(object[] args)
        {
            var runtime = runtimeCalls.ToArray();
            foreach (var call in persistentCalls.ToArray())
            {
                if (call.target == null || string.IsNullOrEmpty(call.methodName))
                    continue;
                var types = ParametersFor(call);
                var m = types == null ? null : FindMethod(call.target, call.methodName, types);
                if (m == null)
                {
                    Debug.LogError("Persistent call " + call.methodName + " not found on " + call.target);
                    continue;
                }
                object[] callArgs;
                if (call.mode == PersistentListenerMode.EventDefined)
                    callArgs = args;
                else if (call.mode == PersistentListenerMode.Void)
                    callArgs = null;
                else
                    callArgs = new[] { call.StaticArgument() };
                try
                {
                    m.Invoke(call.target, callArgs);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            return runtime;
        }

        Type[] ParametersFor(PersistentCall call)
        {
            switch (call.mode)
            {
                case PersistentListenerMode.EventDefined: return ArgumentTypes();
                case PersistentListenerMode.Void: return Type.EmptyTypes;
                default:
                    var m = FindMethod(call.target, call.methodName, new[] { call.StaticArgumentType() });
                    return m == null ? null : m.GetParameters().Select(p => p.ParameterType).ToArray();
            }
        }

        /// <summary>An instance method of that name, public or not, whose parameters accept those types.</summary>
        static MethodInfo FindMethod(Object target, string name, Type[] types)
        {
            if (ReferenceEquals(target, null))
                return null;
            for (var t = target.GetType(); t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethod)
                        continue;
                    var ps = m.GetParameters();
                    if (ps.Length != types.Length)
                        continue;
                    bool fits = true;
                    for (int i = 0; i < ps.Length && fits; i++)
                        fits = ps[i].ParameterType.IsAssignableFrom(types[i]);
                    if (fits)
                        return m;
                }
            return null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        internal override Type[] ArgumentTypes() { return Type.EmptyTypes; }

        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (UnityAction call in InvokePersistent(null))
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        internal override Type[] ArgumentTypes() { return new[] { typeof(T0) }; }

        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in InvokePersistent(new object[] { arg0 }))
                call(arg0);
        }
    }
}
