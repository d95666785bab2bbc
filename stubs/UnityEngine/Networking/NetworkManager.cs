// Stand-in for UNet's NetworkManager (UnityEngine.Networking): starts and stops the host (server
// plus its local client in this process), changes the network scene and calls the virtual
// callbacks the scripts override, headless.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;

        /// <summary>The scene the server last changed to.</summary>
        public static string networkSceneName = "";

        public string networkAddress = "localhost";
        public int networkPort = 7777;

        public NetworkClient client;

        /// <summary>The prefabs that NetworkServer.Spawn spawns, which a remote client instantiates.</summary>
        public List<GameObject> spawnPrefabs = new List<GameObject>();

        /// <summary>The scene a ServerChangeScene is loading, until it has loaded.</summary>
        string loadingSceneName;
        bool hosting;

        void Awake()
        {
            if (singleton != null && singleton != this)
            {
                Destroy(gameObject);
                return;
            }
            singleton = this;
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            if (singleton == this)
                singleton = null;
            StopClient();
            if (hosting)
                NetworkServer.Shutdown();
        }

        public NetworkClient StartHost()
        {
            if (NetworkServer.active || client != null)
            {
                Debug.LogError("StartHost: a server or client is already running.");
                return client;
            }
            NetworkServer.Listen();
            NetworkRemote.RegisterPrefabs(this);
            NetworkTransport.Listen(networkPort);
            hosting = true;
            OnHostStarting();
            client = new NetworkClient();
            var toClient = client.ConnectLocal();
            OnServerConnect(toClient);
            // As UNet's local client, which hears of its connection in its next update.
            var local = client;
            PlayerLoop.AtEndOfFrame(() =>
            {
                if (client == local && local.isConnected)
                    OnClientConnect(local.connection);
            });
            return client;
        }

        public NetworkClient StartClient()
        {
            if (client != null)
            {
                Debug.LogError("StartClient: a client is already running.");
                return client;
            }
            NetworkRemote.RegisterPrefabs(this);
            client = new NetworkClient();
            client.Connect(networkAddress, networkPort);
            return client;
        }

        public void StopHost()
        {
            StopClient();
            if (!hosting)
                return;
            hosting = false;
            loadingSceneName = null;
            NetworkServer.Shutdown();
            OnHostStopped();
        }

        public void StopClient()
        {
            if (client == null)
                return;
            client.Shutdown();
            client = null;
        }

        /// <summary>Loads the scene on the server; once loaded, its network objects are spawned and
        /// the host's client is told (OnClientSceneChanged).</summary>
        public virtual void ServerChangeScene(string newSceneName)
        {
            if (string.IsNullOrEmpty(newSceneName))
            {
                Debug.LogError("ServerChangeScene empty scene name");
                return;
            }
            networkSceneName = newSceneName;
            loadingSceneName = newSceneName;
            NetworkServer.SetAllClientsNotReady();
            NetworkRemote.SceneChanged(newSceneName);
            SceneManager.LoadScene(newSceneName);
        }

        /// <summary>A remote client loads the scene its server changed to; as UNet's asynchronous
        /// load, it takes a moment, while the old scene keeps running.</summary>
        internal void ClientChangeScene(string newSceneName)
        {
            networkSceneName = loadingSceneName = newSceneName;
            StartCoroutine(LoadSceneSoon(newSceneName));
        }

        System.Collections.IEnumerator LoadSceneSoon(string newSceneName)
        {
            yield return new WaitForSecondsRealtime(0.3f);
            SceneManager.LoadScene(newSceneName);
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (loadingSceneName == null || scene.name != loadingSceneName)
                return;
            loadingSceneName = null;
            if (NetworkServer.active)
                NetworkServer.SpawnObjects();
            if (client != null && client.isConnected)
                OnClientSceneChanged(client.connection);
        }

        // ------------------------------------------------------------ callbacks

        public virtual void OnServerConnect(NetworkConnection conn) { }

        public virtual void OnServerDisconnect(NetworkConnection conn) { }

        /// <summary>Unless a scene is still loading, the client gets ready and asks for its player.</summary>
        public virtual void OnClientConnect(NetworkConnection conn)
        {
            if (loadingSceneName == null)
                ClientScene.Ready(conn);
        }

        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            StopClient();
        }

        /// <summary>The client has the new scene: it gets ready (and asks for a player if it has none).</summary>
        public virtual void OnClientSceneChanged(NetworkConnection conn)
        {
            ClientScene.Ready(conn);
        }

        /// <summary>A client asked for its player object.</summary>
        internal virtual void OnServerAddPlayer(NetworkConnection conn) { }

        /// <summary>A client has loaded the server's scene.</summary>
        internal virtual void OnServerReady(NetworkConnection conn) { }

        /// <summary>The server listens and the host's client is about to connect.</summary>
        internal virtual void OnHostStarting() { }

        /// <summary>The host has stopped.</summary>
        internal virtual void OnHostStopped() { }
    }
}
