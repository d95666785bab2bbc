/*
 * Networked particle effect carried by a player's observer, with separate idle and heal particle
 * systems. On the server, Init parents it under the observer, stops both effects, records the
 * observer's network id and spawns it. A client's copy polls each frame for the observer with that
 * id and then runs the same Init to reparent itself. The server switches the particles on every
 * client through CallRpc_Emit, and the static constructor registers InvokeRpcRpc_Emit under the
 * same hash so incoming messages reach Rpc_Emit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
namespace Moba.Supply
{
    public class HealEffect:NetworkBehaviour
    {
        public NetObserverPlayer observer;
        /// <summary>
        /// Synced network id of the owning observer, which clients use to find it.
        /// </summary>
        [SyncVar] uint netIdObserver;
        public ParticleSystem idleEffect;
        public ParticleSystem healEffect;
        public void Init(NetObserverPlayer observer)
        {
            this.observer = observer;
            Emit(false,false);
            SetPosition();
            if (NetworkServer.active)
            {
                // Set before Spawn, so the id is already in place when the object reaches clients.
                netIdObserver = observer.netId.Value;
                NetworkServer.Spawn(gameObject);
            }
        }
        private void SetPosition()
        {
            transform.parent = observer.transform;
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
        }
        public override void OnStartClient()
        {
            base.OnStartClient();
            // On a host, the server side has already run Init, so only pure clients look the
            // observer up.
            if (!NetworkServer.active)
            {
                StartCoroutine(InitOnClient());
            }
        }
        IEnumerator InitOnClient()
        {
            while (true)
            {
                // The observer may not exist yet on this client, so the search repeats every frame
                // until it matches. Init then skips its spawn branch here because no server is
                // active.
                observer = HeroContend.instance.ObserversPlayer().Find(h => h.netId.Value == netIdObserver);
                if (observer)
                {
                    Init(observer);
                    break;
                }
                yield return null;
            }
        }

        [ClientRpc]
        public void Rpc_Emit(bool idle,bool heal)
        {
            Emit(idle, heal);
        }
        /// <summary>
        /// Each flag starts or stops its own particle system, so Emit(false, false) stops both.
        /// </summary>
        void Emit(bool idle,bool heal)
        {
            if (idle)
            {
                idleEffect.Play();
            }
            else
            {
                idleEffect.Stop();
            }
            if (heal)
            {
                healEffect.Play();
            }
            else
            {
                healEffect.Stop();
            }
        }

        /// <summary>
        /// Reads the flags in the order CallRpc_Emit writes them, idle then heal. Without an active
        /// client it only logs an error.
        /// </summary>
        protected static void InvokeRpcRpc_Emit(NetworkBehaviour obj, NetworkReader reader)
        {
            if (!NetworkClient.active)
            {
                Debug.LogError("RPC Rpc_Emit called on server.");
            }
            else
            {
                ((HealEffect)obj).Rpc_Emit(reader.ReadBoolean(), reader.ReadBoolean());
            }
        }

        /// <summary>
        /// Callable only on the server; on a client it just logs. The message carries this object's
        /// netId followed by the two flags.
        /// </summary>
        public void CallRpc_Emit(bool idle, bool heal)
        {
            if (!NetworkServer.active)
            {
                Debug.LogError("RPC Function Rpc_Emit called on client.");
            }
            else
            {
                NetworkWriter networkWriter = new NetworkWriter();
                networkWriter.Write((short)0);
                networkWriter.Write((short)2);
                // Must equal the hash registered in the static constructor, or receivers cannot
                // route the message to InvokeRpcRpc_Emit.
                networkWriter.WritePackedUInt32((uint)HealEffect.kRpcRpc_Emit);
                networkWriter.Write(GetComponent<NetworkIdentity>().netId);
                networkWriter.Write(idle);
                networkWriter.Write(heal);
                SendRPCInternal(networkWriter, 0, "Rpc_Emit");
            }
        }

        static HealEffect()
        {
            kRpcRpc_Emit = 944008291;
            NetworkBehaviour.RegisterRpcDelegate(typeof(HealEffect), HealEffect.kRpcRpc_Emit, HealEffect.InvokeRpcRpc_Emit);
            NetworkCRC.RegisterBehaviour("HealEffect", 0);
        }

        private static int kRpcRpc_Emit;
    }
}
