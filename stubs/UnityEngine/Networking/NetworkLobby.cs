// Stand-in for UNet's lobby (UnityEngine.Networking): NetworkLobbyManager and NetworkLobbyPlayer,
// headless. The host loads lobbyScene, each connection gets a lobby player in lobbySlots, and once
// every player is ready (and minPlayers are there) playScene loads and each connection gets a game
// player in place of its lobby player.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkLobbyManager : NetworkManager
    {
        public int minPlayers;
        public int maxPlayers = 4;
        public NetworkLobbyPlayer lobbyPlayerPrefab;
        public GameObject gamePlayerPrefab;
        public string lobbyScene = "";
        public string playScene = "";

        /// <summary>The lobby players by slot; an empty slot is null.</summary>
        public NetworkLobbyPlayer[] lobbySlots = new NetworkLobbyPlayer[0];

        public virtual void OnLobbyServerConnect(NetworkConnection conn) { }

        public virtual void OnLobbyServerDisconnect(NetworkConnection conn) { }

        /// <summary>Before gamePlayer takes lobbyPlayer's place; false keeps the lobby player.</summary>
        public virtual bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer) { return true; }

        public virtual void OnLobbyClientSceneChanged(NetworkConnection conn) { }

        public override void OnServerConnect(NetworkConnection conn)
        {
            base.OnServerConnect(conn);
            OnLobbyServerConnect(conn);
        }

        public override void OnServerDisconnect(NetworkConnection conn)
        {
            base.OnServerDisconnect(conn);
            for (int i = 0; i < lobbySlots.Length; i++)
                if (lobbySlots[i] != null && lobbySlots[i].connectionToClient == conn)
                    lobbySlots[i] = null;
            OnLobbyServerDisconnect(conn);
        }

        public override void OnClientSceneChanged(NetworkConnection conn)
        {
            base.OnClientSceneChanged(conn);
            OnLobbyClientSceneChanged(conn);
        }

        bool inPlayScene { get { return !string.IsNullOrEmpty(playScene) && networkSceneName == playScene; } }

        internal override void OnHostStarting()
        {
            NetworkServer.handlers[MsgType.LobbyReadyToBegin] = OnReadyToBeginMessage;
            if (lobbySlots == null || lobbySlots.Length == 0)
                lobbySlots = new NetworkLobbyPlayer[maxPlayers];
            if (!string.IsNullOrEmpty(lobbyScene) && lobbyScene != SceneManager.GetActiveScene().name)
                ServerChangeScene(lobbyScene);
            else
                networkSceneName = lobbyScene;
        }

        /// <summary>The slots empty; a lobbyScene still set (the scripts set the statistics scene
        /// before stopping a game) is loaded.</summary>
        internal override void OnHostStopped()
        {
            Array.Clear(lobbySlots, 0, lobbySlots.Length);
            if (!string.IsNullOrEmpty(lobbyScene) && lobbyScene != SceneManager.GetActiveScene().name)
                SceneManager.LoadScene(lobbyScene);
        }

        /// <summary>In the lobby, a connection's player is a lobby player from the prefab, in the
        /// first free slot.</summary>
        internal override void OnServerAddPlayer(NetworkConnection conn)
        {
            if (inPlayScene)
                return;
            int slot = Array.FindIndex(lobbySlots, p => p == null);
            if (slot < 0)
            {
                Debug.LogWarning("NetworkLobbyManager: no free lobby slot for connection " + conn.connectionId);
                return;
            }
            var lobbyPlayer = Instantiate(lobbyPlayerPrefab.gameObject).GetComponent<NetworkLobbyPlayer>();
            lobbyPlayer.slot = (byte)slot;
            lobbySlots[slot] = lobbyPlayer;
            NetworkServer.AddPlayerForConnection(conn, lobbyPlayer.gameObject);
        }

        /// <summary>In the play scene, a ready connection gets its game player.</summary>
        internal override void OnServerReady(NetworkConnection conn)
        {
            if (!inPlayScene)
                return;
            foreach (var lobbyPlayer in lobbySlots)
                if (lobbyPlayer != null && lobbyPlayer.connectionToClient == conn)
                {
                    var gamePlayer = Instantiate(gamePlayerPrefab);
                    if (OnLobbyServerSceneLoadedForPlayer(lobbyPlayer.gameObject, gamePlayer))
                        NetworkServer.AddPlayerForConnection(conn, gamePlayer);
                }
        }

        void OnReadyToBeginMessage(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<NetworkSystem.LobbyReadyToBeginMessage>();
            var lobbyPlayer = msg.slotId < lobbySlots.Length ? lobbySlots[msg.slotId] : null;
            if (lobbyPlayer == null || lobbyPlayer.connectionToClient != netMsg.conn)
            {
                Debug.LogWarning("NetworkLobbyManager: ready message for slot " + msg.slotId + " from a connection without that player");
                return;
            }
            lobbyPlayer.readyToBegin = msg.readyState;
            CheckReadyToBegin();
        }

        /// <summary>Loads playScene once every lobby player is ready and there are minPlayers.</summary>
        void CheckReadyToBegin()
        {
            if (inPlayScene)
                return;
            int players = 0, ready = 0;
            foreach (var lobbyPlayer in lobbySlots)
                if (lobbyPlayer != null)
                {
                    players++;
                    if (lobbyPlayer.readyToBegin)
                        ready++;
                }
            if (players > 0 && ready == players && ready >= minPlayers)
                ServerChangeScene(playScene);
        }
    }

    public class NetworkLobbyPlayer : NetworkBehaviour
    {
        internal byte slot;
        internal bool readyToBegin;

        /// <summary>The lobby player takes its slot on the client too, outlives scene loads, and
        /// enters the lobby.</summary>
        public override void OnStartClient()
        {
            var lobby = NetworkManager.singleton as NetworkLobbyManager;
            if (lobby != null && slot < lobby.lobbySlots.Length)
                lobby.lobbySlots[slot] = this;
            DontDestroyOnLoad(gameObject);
            OnClientEnterLobby();
        }

        public virtual void OnClientEnterLobby() { }

        public void SendReadyToBeginMessage() { SendReady(true); }

        public void SendNotReadyToBeginMessage() { SendReady(false); }

        void SendReady(bool ready)
        {
            var conn = connectionToServer;
            if (conn == null)
            {
                Debug.LogWarning("NetworkLobbyPlayer " + name + " is not this client's own player; it cannot send its ready state.");
                return;
            }
            conn.Send(MsgType.LobbyReadyToBegin, new NetworkSystem.LobbyReadyToBeginMessage { slotId = slot, readyState = ready });
        }
    }
}

namespace UnityEngine.Networking.NetworkSystem
{
    /// <summary>A message without payload (Ready, AddPlayer).</summary>
    internal class EmptyMessage : MessageBase { }

    internal class LobbyReadyToBeginMessage : MessageBase
    {
        public byte slotId;
        public bool readyState;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(slotId);
            writer.Write(readyState);
        }

        public override void Deserialize(NetworkReader reader)
        {
            slotId = reader.ReadByte();
            readyState = reader.ReadBoolean();
        }
    }
}
