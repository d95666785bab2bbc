// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): a scene is built by the builder
// the host registers under its name; loads happen at the end of the frame, headless.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string sceneName;

        internal Scene(string name) { sceneName = name ?? ""; }

        public string name { get { return sceneName ?? ""; } }
        public bool isLoaded { get { return SceneManager.loaded.Contains(name); } }
        public bool IsValid() { return !string.IsNullOrEmpty(sceneName); }
        public int buildIndex { get { return SceneManager.builders.Keys.ToList().IndexOf(name); } }

        public GameObject[] GetRootGameObjects()
        {
            string n = name;
            return PlayerLoop.Objects().Where(g => g.transform.parent == null && g.sceneName == n).ToArray();
        }

        /// <summary>
        /// Scenes compare by name in this stub, unlike Unity, which compares scene handles, so two
        /// scenes with one name count as equal here.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) { return a.name == b.name; }
        public static bool operator !=(Scene a, Scene b) { return a.name != b.name; }
        public override bool Equals(object o) { return o is Scene s && s.name == name; }
        public override int GetHashCode() { return name.GetHashCode(); }
    }

    public static class SceneManager
    {
        /// <summary>The scenes the program knows: name to builder, filled by the host.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<string> loaded = new List<string>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static string active = "";

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return loaded.Count; } }
        public static int sceneCountInBuildSettings { get { return builders.Count; } }

        public static Scene GetActiveScene() { return new Scene(active); }
        public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
        public static Scene GetSceneByName(string name) { return loaded.Contains(name) ? new Scene(name) : new Scene(""); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!loaded.Contains(scene.name))
                return false;
            var old = GetActiveScene();
            active = scene.name;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(builders.Keys.ElementAt(sceneBuildIndex)); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
            pendingOps.Add(null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // An op is handed back even for a name with no builder; LoadNow then logs an error and
            // ProcessPending leaves the op incomplete, whereas Unity returns null for a scene it
            // can't find.
            var op = new AsyncOperation();
            pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
            pendingOps.Add(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // The roots are destroyed, the scene is dropped and the op is completed before this
            // returns, while Unity unloads over later frames; a name that isn't loaded still gets
            // a completed op here.
            var op = new AsyncOperation();
            foreach (var root in new Scene(sceneName).GetRootGameObjects())
                PlayerLoop.DestroyNow(root);
            loaded.Remove(sceneName);
            sceneUnloaded?.Invoke(new Scene(sceneName));
            op.Complete();
            return op;
        }

        /// <summary>Loads at once, outside a frame: the host's first scene.</summary>
        public static bool LoadNow(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return false;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var s in loaded.ToArray())
                    sceneUnloaded?.Invoke(new Scene(s));
                PlayerLoop.DestroyScene(false);
                foreach (var go in PlayerLoop.Objects())
                    go.sceneName = "DontDestroyOnLoad";
                loaded.Clear();
                active = sceneName;
                Time.LevelLoaded();
            }
            loaded.Add(sceneName);
            PlayerLoop.Load(sceneName, build);
            sceneLoaded?.Invoke(new Scene(sceneName), mode);
            return true;
        }

        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var next = pending[0];
                var op = pendingOps[0];
                pending.RemoveAt(0);
                pendingOps.RemoveAt(0);
                if (LoadNow(next.Key, next.Value) && op != null)
                    op.Complete();
            }
        }

        internal static void Reset()
        {
            loaded.Clear();
            pending.Clear();
            pendingOps.Clear();
            active = "";
        }
    }
}
