/*
 * Keeps a single sentinel unit in play on the server. It creates one after spawnFirstDelay and,
 * whenever that unit dies, starts another after respawnDelay. Stats and bounty grow on a timer as
 * in the creep spawner, but each step is also pushed into the sentinel currently alive. The
 * sentinel and observerExperienceExpose fields always refer to the latest instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
    public class MobaSpawnSentinel : MonoBehaviour
    {
        public NetObserverIA observer_prefab;
        public DataStatus data_IA;
        public int experienceExpose; //experiencia a exponer cuando muera

        public DataStatus dataIncrement;
        public int experienceIncrement;

        public float spawnFirstDelay = 2;           //delay para llamar la primera vez la funcion spawn
        public float respawnDelay = 3;               //tiempo para volver a llamar de nuevo la funcion spawn

        public short characterTeam = 5;

        [Header ("Increment")]
        [Tooltip ("Tiempo para inicar el incremento continuo")]
        public float timePreviewIncrement = 1f;

        [Tooltip ("Intervalo de segundos para aplicar el incremento")]
        public float timeIncrement = 1f;
        [Tooltip ("Cantidad de incrementos")]
        public int countIncrement = 1;

        /// <summary>
        /// Replaced on each spawn, so a dead previous instance is no longer referenced.
        /// </summary>
        private NetObserverIA sentinel;
        private ObserverExperienceExpose observerExperienceExpose;

        void Start ()
        {
            if (!NetworkServer.active)
            {
                Destroy (gameObject);
                return;
            }

            GameEvent.AddEventInitGame (InitGame);
        }

        private void InitGame ()
        {
            StartCoroutine (Spawn (spawnFirstDelay));
            StartCoroutine (IncrementProcess ());
        }

        private IEnumerator Spawn (float delay)
        {
            yield return new WaitForSeconds (delay);
            LoadIA ();
        }

        //Incremento

        private IEnumerator IncrementProcess ()
        {
            yield return new WaitForSeconds (timePreviewIncrement);

            while (true)
            {
                yield return new WaitForSeconds (timeIncrement);

                data_IA.hitPoint += dataIncrement.hitPoint;
                data_IA.energyPoint += dataIncrement.energyPoint;
                data_IA.magAtk += dataIncrement.magAtk;
                data_IA.magDef += dataIncrement.magDef;
                data_IA.phyAtk += dataIncrement.phyAtk;
                data_IA.phyDef += dataIncrement.phyDef;
                data_IA.magReduction += dataIncrement.magReduction;
                data_IA.phyReduction += dataIncrement.phyReduction;
                experienceExpose += experienceIncrement;

                // Only a live sentinel receives the new stats and bounty. A dead one is left
                // alone, and its replacement starts from the updated data_IA.
                if (sentinel && !sentinel.IsDead ())
                {
                    sentinel.UpdateDataStats (data_IA, false);
                    if (observerExperienceExpose)
                    {
                        observerExperienceExpose.experienceExpose = experienceExpose;
                    }
                }

                // The check follows the step, so the increment is applied countIncrement + 1 times
                // in total.
                if (countIncrement > 0)
                {
                    countIncrement--;
                }
                else
                {
                    yield break;
                }
            }
        }

        public void LoadIA ()
        {
            sentinel = Instantiate (observer_prefab, transform.position, transform.rotation);

            //expose experience
            observerExperienceExpose = sentinel.gameObject.AddComponent<ObserverExperienceExpose> ();
            observerExperienceExpose.experienceExpose = experienceExpose;

            sentinel.NetworktypeIA = TypeIA.Creep;
            NetworkServer.Spawn (sentinel.gameObject);
            sentinel.LoadDataState (data_IA);
            sentinel.IA_Init (characterTeam, -1);
            // Each new instance hooks its own death, which keeps the respawn cycle going.
            sentinel.eventHeroDead += OnSentinelDead;
        }

        /// <summary>
        /// Every death schedules the next spawn after respawnDelay.
        /// </summary>
        private void OnSentinelDead (DataHeroDead obj)
        {
            StartCoroutine (Spawn (respawnDelay));
        }
    }
}
