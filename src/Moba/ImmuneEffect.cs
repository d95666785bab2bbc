/*
 * Networked particle effect that the server attaches to a hero and toggles for every client. On
 * the server Init parents it to the hero, enables emission, stores the observer's netId in a
 * SyncVar and spawns it. A client polls every frame until that observer and its hero exist, then
 * runs Init locally; afterwards Rpc_Emit switches emission on all clients.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
namespace Moba
{
    public class ImmuneEffect : NetworkBehaviour
    {
        public Hero hero;
        public ParticleSystem idleEffect;

        /// <summary>
        /// Synced to clients so they can find the hero this effect belongs to.
        /// </summary>
        [SyncVar]
        private uint netIdObserver;

        public bool isEmiting
        {
            get
            {
                return idleEffect.emission.enabled;
            }
        }

        public void Init(Hero hero)
        {
            this.hero = hero;
            // Starts emitting immediately, on both the server and each client's local Init.
            Emit(true);
            SetPosition();
            if (NetworkServer.active)
            {
                netIdObserver = hero.observer.netId.Value;
                NetworkServer.Spawn(gameObject);
            }
        }

        private void SetPosition()
        {
            transform.parent = hero.transform;
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;
        }

        public override void OnStartClient()
        {
            base.OnStartClient();
            if (!NetworkServer.active)
            {
                StartCoroutine(InitOnClient());
            }
        }

        IEnumerator InitOnClient()
        {
            while (true)
            {
                // Retries every frame, since the observer or its hero may not exist yet when the
                // effect arrives.
                var observer = HeroContend.instance.AllObservers().Find(h => h.netId.Value == netIdObserver);
                if (observer)
                {
                    hero = observer.Hero();
                    if (hero)
                    {
                        Init(hero);
                        yield break;
                    }
                }

                yield return null;
            }
        }

        [ClientRpc]
        public void Rpc_Emit(bool emit)
        {
            Emit(emit);
        }

        private void Emit(bool emit)
        {
            var emission = idleEffect.emission;
            emission.enabled = emit;
        }
    }
}
