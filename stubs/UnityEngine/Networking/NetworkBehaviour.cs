// Stand-in for UNet's networked objects (UnityEngine.Networking): NetworkIdentity, NetworkBehaviour
// with what the weaver's members call (SetSyncVar, the Command/Rpc senders and their invokers by
// hash), NetworkTransform and the attributes, headless.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute
    {
        public string hook;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public int channel;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
        public int channel;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class TargetRpcAttribute : Attribute
    {
        public int channel;
    }

    /// <summary>Marks an object as networked: its netId, and whether this process runs it as server,
    /// as client and as its own player.</summary>
    [DisallowMultipleComponent]
    public sealed class NetworkIdentity : Behaviour, IDestroyHook
    {
        public NetworkInstanceId netId { get; internal set; }
        public bool isServer { get; internal set; }
        public bool isClient { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
        public NetworkConnection connectionToClient { get; internal set; }
        public NetworkConnection connectionToServer { get; internal set; }

        /// <summary>The prefab a remote client instantiates for it (NetworkManager's prefabs).</summary>
        [SerializeField] internal string assetId;

        /// <summary>Spawned by SpawnObjects: it belongs to the scene and outlives a stop.</summary>
        internal bool sceneObject;

        /// <summary>After a stop: a scene object goes back to unspawned, any other is destroyed.</summary>
        internal void Unspawn()
        {
            if (!sceneObject)
            {
                Destroy(gameObject);
                return;
            }
            netId = new NetworkInstanceId();
            isServer = isClient = isLocalPlayer = false;
            connectionToClient = connectionToServer = null;
        }

        void IDestroyHook.OnDestroyed()
        {
            NetworkIdentity known;
            if (NetworkServer.objects.TryGetValue(netId, out known) && ReferenceEquals(known, this))
                NetworkServer.objects.Remove(netId);
            if (ClientScene.objects.TryGetValue(netId, out known) && ReferenceEquals(known, this))
                ClientScene.objects.Remove(netId);
        }
    }

    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);

        class Invoker
        {
            public Type type;
            public CmdDelegate call;
        }

        static readonly Dictionary<int, Invoker> commands = new Dictionary<int, Invoker>();
        static readonly Dictionary<int, Invoker> rpcs = new Dictionary<int, Invoker>();

        NetworkIdentity identity;
        uint dirtyBits;

        NetworkIdentity Identity
        {
            get
            {
                if (identity == null)
                    identity = GetComponent<NetworkIdentity>();
                return identity;
            }
        }

        public bool isServer { get { return Identity != null && Identity.isServer; } }
        public bool isClient { get { return Identity != null && Identity.isClient; } }
        public bool isLocalPlayer { get { return Identity != null && Identity.isLocalPlayer; } }
        public NetworkInstanceId netId { get { return Identity == null ? new NetworkInstanceId() : Identity.netId; } }
        public NetworkConnection connectionToClient { get { return Identity == null ? null : Identity.connectionToClient; } }
        public NetworkConnection connectionToServer { get { return Identity == null ? null : Identity.connectionToServer; } }

        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStartLocalPlayer() { }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }

        // ------------------------------------------------------------ SyncVars

        protected uint syncVarDirtyBits { get { return dirtyBits; } }

        /// <summary>Set while a SyncVar setter runs its hook, so the hook's own assignment does not
        /// run it again.</summary>
        protected bool syncVarHookGuard { get; set; }

        /// <summary>Sets the field and marks its dirty bit when the value changes.</summary>
        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
        {
            if (EqualityComparer<T>.Default.Equals(value, fieldValue))
                return;
            dirtyBits |= dirtyBit;
            fieldValue = value;
        }

        // ------------------------------------------------------------ Commands and Rpcs

        protected static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            commands[cmdHash] = new Invoker { type = invokeClass, call = func };
        }

        protected static void RegisterRpcDelegate(Type invokeClass, int rpcHash, CmdDelegate func)
        {
            rpcs[rpcHash] = new Invoker { type = invokeClass, call = func };
        }

        /// <summary>Sends a Command the weaver's sender wrote to the server.</summary>
        protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName)
        {
            var conn = connectionToServer;
            if (conn == null)
            {
                Debug.LogWarning("Trying to send command for object without authority. " + cmdName);
                return;
            }
            writer.FinishMessage();
            conn.SendWriter(writer, channelId);
        }

        /// <summary>Sends an Rpc the weaver's sender wrote to every ready client.</summary>
        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName)
        {
            if (!isServer)
            {
                Debug.LogWarning("ClientRpc call on un-spawned object " + rpcName);
                return;
            }
            writer.FinishMessage();
            NetworkServer.SendWriterToReady(writer, channelId);
        }

        /// <summary>Sends a TargetRpc the weaver's sender wrote to one client.</summary>
        protected void SendTargetRPCInternal(NetworkConnection conn, NetworkWriter writer, int channelId, string rpcName)
        {
            if (!isServer || conn == null)
            {
                Debug.LogWarning("TargetRpc call without a spawned object or a connection " + rpcName);
                return;
            }
            writer.FinishMessage();
            conn.SendWriter(writer, channelId);
        }

        /// <summary>Runs the invoker registered under hash on the object's behaviour of its class.</summary>
        internal static void Invoke(NetworkIdentity id, int hash, NetworkReader reader, bool command)
        {
            Invoker invoker;
            if ((command ? commands : rpcs).TryGetValue(hash, out invoker))
                foreach (var b in id.GetComponents<NetworkBehaviour>())
                    if (invoker.type.IsInstanceOfType(b))
                    {
                        invoker.call(b, reader);
                        return;
                    }
            Debug.LogError("Found no receiver for incoming " + (command ? "Command" : "Rpc") + " [" + hash + "] on " + id.name);
        }
    }

    public class NetworkTransform : NetworkBehaviour
    {
        public enum TransformSyncMode
        {
            SyncNone = 0,
            SyncTransform = 1,
            SyncRigidbody2D = 2,
            SyncRigidbody3D = 3,
            SyncCharacterController = 4
        }

        public TransformSyncMode transformSyncMode;
    }
}
