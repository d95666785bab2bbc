// Stand-in for UNet's server and client sides (UnityEngine.Networking): NetworkServer, NetworkClient
// and ClientScene, headless. In one process the host's server and its local client share the
// spawned objects; Commands and Rpcs travel as messages through the connections.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        static readonly List<NetworkConnection> conns = new List<NetworkConnection>();
        internal static readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        internal static readonly Dictionary<NetworkInstanceId, NetworkIdentity> objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();
        static uint nextNetId = 1;
        static ULocalConnectionToClient localConnection;

        public static bool active { get; private set; }

        public static List<NetworkConnection> connections { get { return conns; } }

        /// <summary>True while the host's own client is connected.</summary>
        public static bool localClientActive { get { return localConnection != null; } }

        internal static void Listen()
        {
            active = true;
            handlers.Clear();
            handlers[MsgType.Command] = OnCommandMessage;
            handlers[MsgType.Ready] = OnReadyMessage;
            handlers[MsgType.AddPlayer] = OnAddPlayerMessage;
        }

        internal static void AddConnection(NetworkConnection conn)
        {
            conn.handlers = handlers;
            conns.Add(conn);
            if (conn is ULocalConnectionToClient local)
                localConnection = local;
        }

        /// <summary>Drops a connection and destroys the objects it owned; with notify, the manager's
        /// OnServerDisconnect runs.</summary>
        internal static void RemoveConnection(NetworkConnection conn, bool notify)
        {
            if (!conns.Remove(conn))
                return;
            if (conn == localConnection)
                localConnection = null;
            foreach (var id in objects.Values.ToArray())
                if (id.connectionToClient == conn)
                    Object.Destroy(id.gameObject);
            if (notify && NetworkManager.singleton != null)
                NetworkManager.singleton.OnServerDisconnect(conn);
        }

        public static bool SendToAll(short msgType, MessageBase msg) { return SendByChannelToAll(msgType, msg, 0); }

        public static bool SendByChannelToAll(short msgType, MessageBase msg, int channelId)
        {
            bool sent = true;
            foreach (var conn in conns.ToArray())
                sent &= conn.SendByChannel(msgType, msg, channelId);
            return sent;
        }

        /// <summary>An Rpc's message goes to every connection that is ready.</summary>
        internal static void SendWriterToReady(NetworkWriter writer, int channelId)
        {
            foreach (var conn in conns.ToArray())
                if (conn.isReady)
                    conn.SendWriter(writer, channelId);
        }

        internal static void SetAllClientsNotReady()
        {
            foreach (var conn in conns)
                conn.isReady = false;
        }

        static void OnReadyMessage(NetworkMessage netMsg)
        {
            netMsg.conn.isReady = true;
            NetworkRemote.Ready(netMsg.conn);
            if (NetworkManager.singleton != null)
                NetworkManager.singleton.OnServerReady(netMsg.conn);
        }

        static void OnAddPlayerMessage(NetworkMessage netMsg)
        {
            if (NetworkManager.singleton != null)
                NetworkManager.singleton.OnServerAddPlayer(netMsg.conn);
        }

        public static void Spawn(GameObject obj)
        {
            if (!active)
            {
                Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server.");
                return;
            }
            var id = obj.GetComponent<NetworkIdentity>();
            if (id == null)
            {
                Debug.LogError("SpawnObject " + obj + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj);
                return;
            }
            SpawnIdentity(id, null);
        }

        /// <summary>Spawns the active objects with a NetworkIdentity that are not spawned yet (the
        /// scene's network objects).</summary>
        public static bool SpawnObjects()
        {
            if (!active)
                return false;
            foreach (var id in Object.FindObjectsOfType<NetworkIdentity>())
                if (id.netId.IsEmpty())
                {
                    id.sceneObject = true;
                    SpawnIdentity(id, null);
                }
            return true;
        }

        /// <summary>player becomes conn's player object (a player it had before stays spawned).</summary>
        internal static void AddPlayerForConnection(NetworkConnection conn, GameObject player)
        {
            var id = player.GetComponent<NetworkIdentity>();
            conn.player = id;
            SpawnIdentity(id, conn);
        }

        /// <summary>Gives the object its netId and runs OnStartServer; on the host, whose client
        /// shares the object, also OnStartClient and, for its own player, OnStartLocalPlayer.</summary>
        static void SpawnIdentity(NetworkIdentity id, NetworkConnection owner)
        {
            if (id.netId.IsEmpty())
                id.netId = new NetworkInstanceId(nextNetId++);
            objects[id.netId] = id;
            id.isServer = true;
            id.connectionToClient = owner;
            if (localConnection != null)
            {
                id.isClient = true;
                ClientScene.objects[id.netId] = id;
                if (owner == localConnection && owner.player == id)
                {
                    id.isLocalPlayer = true;
                    id.connectionToServer = localConnection.client;
                    localConnection.client.player = id;
                }
            }
            var behaviours = id.GetComponents<NetworkBehaviour>();
            foreach (var b in behaviours)
                Run(b.OnStartServer);
            if (id.isClient)
                foreach (var b in behaviours)
                    Run(b.OnStartClient);
            if (id.isLocalPlayer)
                foreach (var b in behaviours)
                    Run(b.OnStartLocalPlayer);
            NetworkRemote.Spawned(id);
        }

        internal static void Run(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void OnCommandMessage(NetworkMessage netMsg)
        {
            int hash = (int)netMsg.reader.ReadPackedUInt32();
            var netId = netMsg.reader.ReadNetworkId();
            NetworkIdentity id;
            if (!objects.TryGetValue(netId, out id) || id == null)
            {
                Debug.LogWarning("Instance not found when handling Command message [netId=" + netId + "]");
                return;
            }
            if (id.connectionToClient != netMsg.conn)
            {
                Debug.LogWarning("Command for object without authority [netId=" + netId + "]");
                return;
            }
            NetworkBehaviour.Invoke(id, hash, netMsg.reader, true);
        }

        /// <summary>Stops the server: connections dropped without callbacks, spawned objects
        /// destroyed (scene objects only unspawned).</summary>
        internal static void Shutdown()
        {
            NetworkTransport.StopListening();
            foreach (var conn in conns)
                conn.connected = false;
            conns.Clear();
            localConnection = null;
            foreach (var id in objects.Values.ToArray())
                id.Unspawn();
            objects.Clear();
            handlers.Clear();
            active = false;
        }
    }

    public class NetworkClient
    {
        internal readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();

        public static bool active { get; private set; }

        public NetworkConnection connection { get; private set; }

        internal NetworkClient()
        {
            handlers[MsgType.Rpc] = ClientScene.OnRpcMessage;
            active = true;
        }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            handlers[msgType] = handler;
        }

        internal bool isConnected { get { return connection != null && connection.connected; } }

        /// <summary>Connects to the server in this process (the host's own client); returns the
        /// server's end of the pair.</summary>
        internal ULocalConnectionToClient ConnectLocal()
        {
            var toServer = new ULocalConnectionToServer { owner = this, handlers = handlers };
            var toClient = new ULocalConnectionToClient { client = toServer };
            toServer.server = toClient;
            connection = toServer;
            NetworkServer.AddConnection(toClient);
            return toClient;
        }

        /// <summary>Connects to a game in another process on this machine over TCP; the manager
        /// hears of the connection (OnClientConnect) or of its failure (a lost connection).</summary>
        internal void Connect(string address, int port)
        {
            NetworkTransport.Connect(this, address, port, conn =>
            {
                if (NetworkManager.singleton == null || NetworkManager.singleton.client != this)
                {
                    conn.Close();
                    return;
                }
                conn.handlers = handlers;
                connection = conn;
                NetworkRemote.RegisterClientHandlers(this);
                NetworkManager.singleton.OnClientConnect(conn);
            }, ConnectionLost);
        }

        internal void ConnectionLost()
        {
            if (NetworkManager.singleton != null && NetworkManager.singleton.client == this)
                NetworkManager.singleton.OnClientDisconnect(connection);
        }

        /// <summary>Stops the client: its connection closed without callbacks, the objects only it
        /// knows destroyed (scene objects only unspawned); the host's server keeps its own.</summary>
        internal void Shutdown()
        {
            var local = connection as ULocalConnectionToServer;
            if (local != null)
                local.server.Close(false);
            else if (connection != null)
                connection.connected = false;
            NetworkTransport.CloseClient(this);
            connection = null;
            active = false;
            ClientScene.Shutdown();
        }
    }

    public static class ClientScene
    {
        internal static readonly Dictionary<NetworkInstanceId, NetworkIdentity> objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();

        /// <summary>The connection to the server, once the client is ready.</summary>
        public static NetworkConnection readyConnection { get; private set; }

        /// <summary>Tells the server this client has its scene loaded, and asks for a player
        /// when it has none.</summary>
        internal static void Ready(NetworkConnection conn)
        {
            readyConnection = conn;
            conn.isReady = true;
            conn.Send(MsgType.Ready, new NetworkSystem.EmptyMessage());
            if (conn.player == null)
                conn.Send(MsgType.AddPlayer, new NetworkSystem.EmptyMessage());
        }

        internal static void OnRpcMessage(NetworkMessage netMsg)
        {
            int hash = (int)netMsg.reader.ReadPackedUInt32();
            var netId = netMsg.reader.ReadNetworkId();
            NetworkIdentity id;
            if (!objects.TryGetValue(netId, out id) || id == null)
            {
                Debug.LogWarning("Did not find target for RPC message for " + netId);
                return;
            }
            NetworkBehaviour.Invoke(id, hash, netMsg.reader, false);
        }

        internal static void Shutdown()
        {
            foreach (var id in objects.Values.ToArray())
                if (!id.isServer)
                    id.Unspawn();
            objects.Clear();
            readyConnection = null;
        }
    }
}
