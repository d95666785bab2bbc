/*
 * Spawns creeps on the server. After game start it queues a spawn through MobaSpawnQueue, either
 * once or every respawnTime seconds, until the game ends. In parallel it raises data_IA and
 * experienceExpose by fixed steps, so creeps created later read stronger stats and a larger
 * bounty. Creeps already spawned are not touched here.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
    public class MobaSpawnCreep : MonoBehaviour
    {
        public NetObserverIA observer_prefab;
        public DataStatus data_IA;
        public int experienceExpose; //experiencia a exponer cuando muera

        public DataStatus dataIncrement;
        public int experienceIncrement;

        /// <summary>
        /// When false, Spawn queues exactly one creep.
        /// </summary>
        public bool InfiniteSpawn = true;
        public float spawnFirstDelay = 2;           //delay para llamar la primera vez la funcion spawn
        public float respawnTime = 3;               //si es InfiniteSpawn <- tiempo para volver a llamar de nuevo la funcion spawn

        public short characterTeam = 5;

        [Header ("Increment")]
        [Tooltip ("Tiempo para inicar el incremento continuo")]
        public float timePreviewIncrement = 1f;

        [Tooltip ("Intervalo de segundos para aplicar el incremento")]
        public float timeIncrement = 1f;
        [Tooltip ("Cantidad de incrementos")]
        public int countIncrement = 1;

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
            StartCoroutine (Spawn ());
            StartCoroutine (IncrementProcess ());
        }

        private IEnumerator Spawn ()
        {
            yield return new WaitForSeconds (spawnFirstDelay);
            while (true)
            {
                if (GameEvent.IsEndGame)
                {
                    yield break;
                }

                // The spawn is queued rather than run here. LoadIA runs whenever the queue invokes
                // it and reads the values current at that time.
                MobaSpawnQueue.AddActionSpawn (LoadIA);

                if (!InfiniteSpawn)
                {
                    yield break;
                }
                yield return new WaitForSeconds (respawnTime);
            }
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

                // The check runs after each step, so the increment is applied countIncrement + 1
                // times: twice with 1, once with 0. The field itself is used up and is not
                // restored.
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
            NetObserverIA r = Instantiate (observer_prefab, transform.position, transform.rotation);

            //expose experience
            ObserverExperienceExpose observerExperience = r.gameObject.AddComponent<ObserverExperienceExpose> ();
            observerExperience.experienceExpose = experienceExpose;

            r.NetworktypeIA = TypeIA.Creep;
            NetworkServer.Spawn (r.gameObject);
            r.LoadDataState (data_IA);
            r.IA_Init (characterTeam, -1);
        }
    }
}
