// Stand-in for UNet's object replication between processes (UnityEngine.Networking): the server
// tells a remote client its scene, spawns its objects there (prefab by asset id, scene objects by
// path) with their state, sends the changed state each frame and the destroyed objects. The state
// of a NetworkBehaviour is its lobby slot (NetworkLobbyPlayer), its transform (NetworkTransform,
// from the server), the [SyncVar] fields of the
// classes that have no OnSerialize of their own (what the weaver would write for them) and its
// OnSerialize; a client applies changes through the SyncVar hooks, as the weaver's code does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Keeps each ready remote client in step with the server by snapshots. Show sends an object's
    /// whole State once. Each frame, SendChangedVars rebuilds that State and resends all of it if
    /// the bytes differ, or sends a destroy once the object has left NetworkServer.objects. The
    /// client handlers rebuild or update the objects through ReadState, in the same component
    /// order. Unlike UNet, which picks only the changed SyncVars by dirty bits, every update here
    /// carries all of an object's state.
    /// </summary>
    internal static class NetworkRemote
    {
        const short ObjectDestroy = 1, ObjectSpawn = 3, UpdateVars = 8, Scene = 39;

        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<Type, FieldInfo[]> syncVars = new Dictionary<Type, FieldInfo[]>();

        // ------------------------------------------------------------ both sides

        /// <summary>The prefabs a manager can spawn get their asset id (their name).</summary>
        internal static void RegisterPrefabs(NetworkManager manager)
        {
            var list = new List<GameObject>(manager.spawnPrefabs);
            var lobby = manager as NetworkLobbyManager;
            if (lobby != null)
            {
                if (lobby.lobbyPlayerPrefab != null)
                    list.Add(lobby.lobbyPlayerPrefab.gameObject);
                list.Add(lobby.gamePlayerPrefab);
            }
            foreach (var prefab in list)
            {
                var id = prefab == null ? null : prefab.GetComponent<NetworkIdentity>();
                if (id == null)
                    continue;
                if (string.IsNullOrEmpty(id.assetId))
                    id.assetId = prefab.name;
                prefabs[id.assetId] = prefab;
            }
        }

        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        // ------------------------------------------------------------ server

        static IEnumerable<NetworkTcpConnection> Remotes(bool ready)
        {
            return NetworkServer.connections.OfType<NetworkTcpConnection>().Where(c => c.connected && (c.isReady || !ready));
        }

        /// <summary>A client connected: it hears the server's scene, then the manager's callback runs.</summary>
        internal static void ServerConnected(NetworkTcpConnection conn)
        {
            NetworkServer.AddConnection(conn);
            if (!string.IsNullOrEmpty(NetworkManager.networkSceneName))
                conn.Send(Scene, new StringMessage { value = NetworkManager.networkSceneName });
            if (NetworkManager.singleton != null)
                NetworkManager.singleton.OnServerConnect(conn);
        }

        /// <summary>The server changes scene: every remote client loads it and is not ready (the
        /// objects it keeps, such as the lobby players, stay spawned there).</summary>
        internal static void SceneChanged(string sceneName)
        {
            foreach (var conn in Remotes(false))
                conn.Send(Scene, new StringMessage { value = sceneName });
        }

        /// <summary>A remote client is ready: it gets every spawned object.</summary>
        internal static void Ready(NetworkConnection conn)
        {
            var remote = conn as NetworkTcpConnection;
            if (remote == null)
                return;
            foreach (var id in NetworkServer.objects.Values.OrderBy(i => i.netId.Value).ToArray())
                Show(remote, id);
        }

        /// <summary>A newly spawned object goes to every ready remote client.</summary>
        internal static void Spawned(NetworkIdentity id)
        {
            foreach (var conn in Remotes(true))
                Show(conn, id);
        }

        static void Show(NetworkTcpConnection conn, NetworkIdentity id)
        {
            if (id == null || conn.shown.ContainsKey(id.netId))
                return;
            var state = State(id);
            conn.shown[id.netId] = state;
            var w = new NetworkWriter();
            w.StartMessage(ObjectSpawn);
            w.Write(id.netId);
            // The asset id is the prefab's name, set in RegisterPrefabs or taken from the clone's
            // name without "(Clone)". UNet uses a hash of the prefab asset instead, and a client
            // here looks the prefab up by this name.
            w.Write(string.IsNullOrEmpty(id.assetId) ? id.name.Replace("(Clone)", "") : id.assetId);
            // Scene objects go out in this same spawn message and are matched on the client by
            // their hierarchy path. UNet sends them in a message of their own and matches them by
            // scene id. Two objects with the same path here cannot be told apart.
            w.Write(id.sceneObject ? PathOf(id.transform) : "");
            w.Write(id.connectionToClient == conn && conn.player == id);
            w.Write(id.transform.position);
            w.Write(id.transform.eulerAngles);
            WriteBytes(w, state);
            w.FinishMessage();
            conn.SendWriter(w, 0);
        }

        /// <summary>Each frame: the changed state of every shown object, and the destroyed ones.</summary>
        internal static void SendChangedVars()
        {
            if (!NetworkServer.active)
                return;
            foreach (var conn in Remotes(true).ToArray())
                foreach (var netId in conn.shown.Keys.ToArray())
                {
                    NetworkIdentity id;
                    var w = new NetworkWriter();
                    if (!NetworkServer.objects.TryGetValue(netId, out id) || id == null)
                    {
                        conn.shown.Remove(netId);
                        w.StartMessage(ObjectDestroy);
                        w.Write(netId);
                    }
                    else
                    {
                        var state = State(id);
                        if (state.SequenceEqual(conn.shown[netId]))
                            continue;
                        conn.shown[netId] = state;
                        w.StartMessage(UpdateVars);
                        w.Write(netId);
                        WriteBytes(w, state);
                    }
                    w.FinishMessage();
                    conn.SendWriter(w, 0);
                }
        }

        static byte[] State(NetworkIdentity id)
        {
            var w = new NetworkWriter();
            foreach (var b in id.GetComponents<NetworkBehaviour>())
            {
                var lobbyPlayer = b as NetworkLobbyPlayer;
                if (lobbyPlayer != null)
                {
                    w.Write(lobbyPlayer.slot);
                    w.Write(lobbyPlayer.readyToBegin);
                }
                var nt = b as NetworkTransform;
                if (nt != null)
                {
                    w.Write(nt.transformSyncMode != NetworkTransform.TransformSyncMode.SyncNone);
                    if (nt.transformSyncMode != NetworkTransform.TransformSyncMode.SyncNone)
                    {
                        w.Write(nt.transform.position);
                        w.Write(nt.transform.eulerAngles);
                    }
                }
                foreach (var f in SyncVars(b.GetType()))
                    WriteValue(w, f.FieldType, f.GetValue(b), 0);
                // OnSerialize always gets initialState true, also for the updates sent each frame.
                // UNet passes false after the first send and relies on dirty bits, so a script
                // that writes less on updates writes everything here.
                b.OnSerialize(w, true);
            }
            return w.ToArray();
        }

        static void WriteBytes(NetworkWriter w, byte[] bytes)
        {
            w.WritePackedUInt32((uint)bytes.Length);
            foreach (var b in bytes)
                w.Write(b);
        }

        // ------------------------------------------------------------ client

        internal static void RegisterClientHandlers(NetworkClient client)
        {
            client.handlers[ObjectSpawn] = OnObjectSpawn;
            client.handlers[UpdateVars] = OnUpdateVars;
            client.handlers[ObjectDestroy] = OnObjectDestroy;
            client.handlers[Scene] = OnScene;
            var lobby = NetworkManager.singleton as NetworkLobbyManager;
            if (lobby != null && lobby.lobbySlots.Length == 0)
                lobby.lobbySlots = new NetworkLobbyPlayer[lobby.maxPlayers];
        }

        static void OnScene(NetworkMessage msg)
        {
            var name = msg.ReadMessage<StringMessage>().value;
            if (NetworkServer.active || NetworkManager.singleton == null)
                return;
            msg.conn.isReady = false;
            if (name != SceneManagement.SceneManager.GetActiveScene().name)
                NetworkManager.singleton.ClientChangeScene(name);
        }

        static void OnObjectSpawn(NetworkMessage msg)
        {
            var r = msg.reader;
            var netId = r.ReadNetworkId();
            var assetId = r.ReadString();
            var path = r.ReadString();
            bool owner = r.ReadBoolean();
            var position = r.ReadVector3();
            var euler = r.ReadVector3();
            r.ReadPackedUInt32();
            NetworkIdentity id;
            if (!ClientScene.objects.TryGetValue(netId, out id) || id == null)
            {
                GameObject prefab;
                if (path.Length > 0)
                    id = Object.FindObjectsOfType<NetworkIdentity>().FirstOrDefault(i => i.netId.IsEmpty() && PathOf(i.transform) == path);
                else if (prefabs.TryGetValue(assetId, out prefab) || (prefab = Template(assetId)) != null)
                    id = Object.Instantiate(prefab, position, Quaternion.Euler(euler)).GetComponent<NetworkIdentity>();
                if (id == null)
                {
                    Debug.LogError("Failed to spawn object " + (path.Length > 0 ? path : assetId) + " [netId=" + netId + "]: not found here.");
                    return;
                }
                if (path.Length > 0)
                    id.sceneObject = true;
            }
            id.netId = netId;
            id.isClient = true;
            ClientScene.objects[netId] = id;
            ReadState(id, r, true);
            if (owner)
            {
                id.isLocalPlayer = true;
                id.connectionToServer = msg.conn;
                msg.conn.player = id;
            }
            var behaviours = id.GetComponents<NetworkBehaviour>();
            foreach (var b in behaviours)
                NetworkServer.Run(b.OnStartClient);
            if (owner)
                foreach (var b in behaviours)
                    NetworkServer.Run(b.OnStartLocalPlayer);
        }

        /// <summary>A prefab the scene holds (an inactive template with a NetworkIdentity) by name.</summary>
        static GameObject Template(string name)
        {
            return PlayerLoop.Objects().FirstOrDefault(g => g.name == name && !g.activeInHierarchy && g.GetComponent<NetworkIdentity>() != null);
        }

        static void OnUpdateVars(NetworkMessage msg)
        {
            NetworkIdentity id;
            if (ClientScene.objects.TryGetValue(msg.reader.ReadNetworkId(), out id) && id != null)
            {
                msg.reader.ReadPackedUInt32();
                ReadState(id, msg.reader, false);
            }
        }

        static void OnObjectDestroy(NetworkMessage msg)
        {

            NetworkIdentity id;
            if (ClientScene.objects.TryGetValue(msg.reader.ReadNetworkId(), out id) && id != null)
                id.Unspawn();
        }

        static void ReadState(NetworkIdentity id, NetworkReader r, bool initial)
        {
            foreach (var b in id.GetComponents<NetworkBehaviour>())
            {
                var lobbyPlayer = b as NetworkLobbyPlayer;
                if (lobbyPlayer != null)
                {
                    lobbyPlayer.slot = r.ReadByte();
                    lobbyPlayer.readyToBegin = r.ReadBoolean();
                }
                if (b is NetworkTransform && r.ReadBoolean())
                {
                    b.transform.position = r.ReadVector3();
                    b.transform.eulerAngles = r.ReadVector3();
                }
                foreach (var f in SyncVars(b.GetType()))
                {
                    var value = ReadValue(r, f.FieldType, 0);
                    if (initial)
                    {
                        f.SetValue(b, value);
                        continue;
                    }
                    if (Equals(value, f.GetValue(b)))
                        continue;
                    var hook = f.GetCustomAttribute<SyncVarAttribute>().hook;
                    var method = string.IsNullOrEmpty(hook) ? null : b.GetType().GetMethod(hook, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { f.FieldType }, null);
                    if (method != null)
                        NetworkServer.Run(() => method.Invoke(b, new[] { value }));
                    else
                        f.SetValue(b, value);
                }
                // OnDeserialize likewise always gets initialState true, unlike UNet's updates,
                // which keeps it reading exactly what OnSerialize wrote in State.
                b.OnDeserialize(r, true);
            }
        }

        // ------------------------------------------------------------ SyncVar values

        /// <summary>The [SyncVar] fields of the game's classes in type's chain that have no
        /// OnSerialize of their own, base class first.</summary>
        static FieldInfo[] SyncVars(Type type)
        {
            FieldInfo[] fields;
            if (syncVars.TryGetValue(type, out fields))
                return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t.Assembly != typeof(NetworkBehaviour).Assembly; t = t.BaseType)
                if (t.GetMethod("OnSerialize", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly) == null)
                    list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => f.IsDefined(typeof(SyncVarAttribute), false)));
            return syncVars[type] = list.ToArray();
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => !f.IsNotSerialized).OrderBy(f => f.MetadataToken);
        }

        static void WriteValue(NetworkWriter w, Type t, object v, int depth)
        {
            if (t == typeof(string)) w.Write((string)v);
            else if (t.IsEnum) w.Write(Convert.ToInt32(v));
            else if (t == typeof(bool)) w.Write((bool)v);
            else if (t == typeof(byte)) w.Write((byte)v);
            else if (t == typeof(short)) w.Write((short)v);
            else if (t == typeof(ushort)) w.Write((short)(ushort)v);
            else if (t == typeof(int)) w.Write((int)v);
            else if (t == typeof(uint)) w.WritePackedUInt32((uint)v);
            else if (t == typeof(long)) { w.Write((int)(long)v); w.Write((int)((long)v >> 32)); }
            else if (t == typeof(float)) w.Write((float)v);
            else if (t == typeof(double)) w.Write((float)(double)v);
            else if (t == typeof(NetworkInstanceId)) w.Write((NetworkInstanceId)v);
            else if (depth < 8 && (t.IsValueType || t.IsSerializable) && !typeof(Object).IsAssignableFrom(t))
            {
                if (!t.IsValueType)
                {
                    w.Write(v != null);
                    if (v == null)
                        return;
                }
                foreach (var f in Fields(t))
                    WriteValue(w, f.FieldType, f.GetValue(v), depth + 1);
            }
            else
                throw new NotSupportedException("SyncVar of type " + t + " is not supported");
        }

        static object ReadValue(NetworkReader r, Type t, int depth)
        {
            if (t == typeof(string)) return r.ReadString();
            if (t.IsEnum) return Enum.ToObject(t, r.ReadInt32());
            if (t == typeof(bool)) return r.ReadBoolean();
            if (t == typeof(byte)) return r.ReadByte();
            if (t == typeof(short)) return r.ReadInt16();
            if (t == typeof(ushort)) return (ushort)r.ReadInt16();
            if (t == typeof(int)) return r.ReadInt32();
            if (t == typeof(uint)) return r.ReadPackedUInt32();
            if (t == typeof(long)) return (long)(uint)r.ReadInt32() | ((long)r.ReadInt32() << 32);
            if (t == typeof(float)) return r.ReadSingle();
            // WriteValue and ReadValue carry a double SyncVar as a float, so it comes back rounded
            // to float precision. UNet writes all eight bytes.
            if (t == typeof(double)) return (double)r.ReadSingle();
            if (t == typeof(NetworkInstanceId)) return r.ReadNetworkId();
            if (!t.IsValueType && !r.ReadBoolean())
                return null;
            var v = Activator.CreateInstance(t, true);
            foreach (var f in Fields(t))
                f.SetValue(v, ReadValue(r, f.FieldType, depth + 1));
            return v;
        }

        internal class StringMessage : MessageBase
        {
            public string value;

            public override void Serialize(NetworkWriter writer) { writer.Write(value); }

            public override void Deserialize(NetworkReader reader) { value = reader.ReadString(); }
        }
    }
}
