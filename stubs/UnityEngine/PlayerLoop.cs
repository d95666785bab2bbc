// Stand-in for Unity's player loop (UnityEngine): steps a frame on simulated time. Awake/OnEnable,
// Start, FixedUpdate and physics, Update, coroutines, LateUpdate, invokes, end-of-frame destroy
// and scene loads, headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps static lists of the live game objects, running coroutines, pending invokes and queued
    /// destructions, and drives them one simulated frame per Step. Objects register when created.
    /// Inside Load they stay under construction until the outermost load ends, and then Wake gives
    /// them Awake and OnEnable, while components added outside a load are activated at once.
    /// Lifecycle and message methods are found by reflection on the type and its base types and
    /// cached per type and name, and an exception thrown inside one is logged instead of passed on.
    /// Destruction waits for the end of Step, where queued batches are flushed until none remain.
    /// Reset clears all this state together with Time, the scene manager and Input.
    /// </summary>
    public static class PlayerLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<Action> endOfFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;

        /// <summary>While true, new objects wait for EndLoad for Awake and OnEnable, as in a scene load.</summary>
        internal static bool loading;
        internal static string loadingScene = "";

        /// <summary>The physics step, run after each FixedUpdate (filled by Physics.cs).</summary>
        internal static Action physicsStep;

        /// <summary>Set by the network transport: handles what other processes sent.</summary>
        internal static Action networkStep;

        /// <summary>The length of one frame in simulated seconds.</summary>
        public static float frameStep = 0.02f;

        internal class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
        }

        internal static IEnumerable<GameObject> Objects() { return objects.Where(g => !g.destroyed).ToArray(); }

        /// <summary>The objects active in the hierarchy, in creation order (for the host).</summary>
        public static List<GameObject> ActiveObjects() { return objects.Where(g => !g.destroyed && !g.underConstruction && g.activeInHierarchy).ToList(); }

        internal static void Register(GameObject go)
        {
            go.sceneName = loading ? loadingScene : SceneManagement.SceneManager.GetActiveScene().name;
            objects.Add(go);
        }

        /// <summary>Creates the objects that build calls for inside a scene load: Awake and OnEnable
        /// run once all of them exist, in creation order.</summary>
        public static void Load(string sceneName, Action build)
        {
            bool wasLoading = loading;
            string wasScene = loadingScene;
            loading = true;
            loadingScene = sceneName;
            int first = objects.Count;
            try
            {
                build();
            }
            finally
            {
                loading = wasLoading;
                loadingScene = wasScene;
            }
            if (!loading)
                Wake(objects.Skip(first).ToList());
        }

        internal static void Wake(List<GameObject> created)
        {
            foreach (var go in created)
                go.underConstruction = false;
            foreach (var go in created)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        Activate(c as MonoBehaviour);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb == null || mb.destroyed || mb.gameObject.underConstruction || !mb.gameObject.activeInHierarchy)
                return;
            if (!mb.awakeCalled)
            {
                mb.awakeCalled = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enableNotified && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableNotified = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb == null)
                return;
            if (stopCoroutines)
                StopCoroutines(mb, c => true);
            if (mb.enableNotified)
            {
                mb.enableNotified = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!loading)
                Activate(c as MonoBehaviour);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null)
                return;
            if (mb.enabled)
                Activate(mb);
            else
                Deactivate(mb, false);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive)
                return;
            var all = go.GetComponentsInChildren<MonoBehaviour>(true);
            foreach (var mb in all)
            {
                if (now && !loading)
                    Activate(mb);
                else if (!now)
                    Deactivate(mb, true);
            }
        }

        // ---------------------------------------------------------------- frame

        /// <summary>Steps one frame of frameStep simulated seconds.</summary>
        public static void Step()
        {
            networkStep?.Invoke();
            Time.BeginFrame(frameStep);

            foreach (var mb in Behaviours())
                if (AwaitsStart(mb))
                {
                    mb.started = true;
                    var result = Call(mb, "Start");
                    if (result is IEnumerator e)
                        StartCoroutine(mb, e);
                }

            if (Time.timeScale > 0f)
            {
                fixedAccumulator += frameStep * Time.timeScale;
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedTimeStep = true;
                    foreach (var mb in Behaviours())
                        if (mb.started && mb.isActiveAndEnabled)
                            Call(mb, "FixedUpdate");
                    physicsStep?.Invoke();
                    Time.inFixedTimeStep = false;
                    RunCoroutines(c => c.wait is WaitForFixedUpdate);
                }
            }

            foreach (var mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled)
                    Call(mb, "Update");

            foreach (var go in objects.ToArray())
                if (!go.destroyed && !go.underConstruction && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c is IEngineUpdate u && !c.destroyed)
                            u.EngineUpdate();

            RunCoroutines(c => c.Ready());

            foreach (var mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled)
                    Call(mb, "LateUpdate");

            RunInvokes();

            RunCoroutines(c => c.wait is WaitForEndOfFrame);
            foreach (var a in endOfFrame.ToArray())
                a();
            endOfFrame.Clear();

            for (int i = delayedDestroy.Count - 1; i >= 0; i--)
                if (delayedDestroy[i].Key <= Time.time)
                {
                    QueueDestroy(delayedDestroy[i].Value);
                    delayedDestroy.RemoveAt(i);
                }
            FlushDestroy();
            SceneManagement.SceneManager.ProcessPending();
        }

        /// <summary>Steps frames until that much simulated time has passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - 1e-4f;
            while (Time.unscaledTime < end)
                Step();
        }

        /// <summary>Whether an active behaviour has had its Awake and waits for its Start.</summary>
        public static bool StartPending()
        {
            return Behaviours().Any(AwaitsStart);
        }

        static bool AwaitsStart(MonoBehaviour mb)
        {
            return !mb.started && mb.awakeCalled && mb.isActiveAndEnabled && !mb.gameObject.destroyQueued;
        }

        /// <summary>Runs an action at the end of the current frame.</summary>
        internal static void AtEndOfFrame(Action a) { endOfFrame.Add(a); }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (!go.destroyed && !go.underConstruction)
                    foreach (var c in go.components)
                        if (c is MonoBehaviour mb && !mb.destroyed)
                            list.Add(mb);
            return list;
        }

        // ---------------------------------------------------------------- calls by name

        static MethodInfo Find(Type type, string name)
        {
            lock (methodCache)
            {
                if (methodCache.TryGetValue((type, name), out var m))
                    return m;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methodCache[(type, name)] = m;
                return m;
            }
        }

        static object Call(object target, string name)
        {
            var m = Find(target.GetType(), name);
            if (m == null || m.GetParameters().Length != 0)
                return null;
            return Run(m, target, null);
        }

        static object Run(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>SendMessage's call: the method of that name with no argument or with one.</summary>
        internal static bool CallByName(object target, string name, object value)
        {
            var m = Find(target.GetType(), name);
            if (m == null)
                return false;
            var ps = m.GetParameters();
            Run(m, target, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            return true;
        }

        internal static object Invoke(object target, string name, object value)
        {
            var m = Find(target.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Method " + name + " not found on " + target);
                return null;
            }
            return Run(m, target, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            if (routine == null)
            {
                co.done = true;
                return co;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == (object)owner && which(c))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                if (ready(co))
                    Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.wait = null;
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    co.stack.Clear();
                    break;
                }
                if (co.done)
                    return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.Wait(current);
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        // ---------------------------------------------------------------- invokes

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == (object)target && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (var entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry))
                    continue;
                if (entry.target.destroyed)
                {
                    invokes.Remove(entry);
                    continue;
                }
                if (entry.time > Time.time + 1e-5f)
                    continue;
                if (entry.repeat > 0f)
                    entry.time += entry.repeat;
                else
                    invokes.Remove(entry);
                if (entry.target.isActiveAndEnabled || entry.repeat <= 0f)
                    Invoke(entry.target, entry.method, null);
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void QueueDestroy(Object obj)
        {
            if (obj.destroyQueued)
                return;
            obj.destroyQueued = true;
            destroyQueue.Add(obj);
        }

        internal static void DestroyLater(Object obj, float t)
        {
            delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in batch)
                    DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray())
                    DestroyComponent(c);
                go.destroyed = true;
                var parent = go.transform.parent;
                if (parent != null)
                    parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject?.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
                if (obj is ScriptableObject so)
                    ScriptableObject.all.Remove(so);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb, true);
                CancelInvoke(mb, null);
                if (mb.awakeCalled)
                    Call(mb, "OnDestroy");
            }
            else
            {
                (c as IDestroyHook)?.OnDestroyed();
            }
            c.destroyed = true;
        }

        /// <summary>Destroys every object, as on a Single scene load (those marked DontDestroyOnLoad stay
        /// unless all is true).</summary>
        internal static void DestroyScene(bool all)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && (all || !go.dontDestroy))
                    DestroyNow(go);
        }

        /// <summary>Resets the whole engine state: every object gone, time at zero.</summary>
        public static void Reset()
        {
            DestroyScene(true);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            delayedDestroy.Clear();
            endOfFrame.Clear();
            ScriptableObject.all.Clear();
            fixedAccumulator = 0f;
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            Input.Reset();
        }
    }

    /// <summary>A component of the stand-in that works each frame after Update (Animator,
    /// NavMeshAgent, ...), while its object is active.</summary>
    internal interface IEngineUpdate
    {
        void EngineUpdate();
    }

    /// <summary>A component of the stand-in that must hear of its own destruction.</summary>
    internal interface IDestroyHook
    {
        void OnDestroyed();
    }
}
