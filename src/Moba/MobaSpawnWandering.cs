/*
 * Server-only respawning creep spawner. Once the game starts, it waits spawnFirstDelay and spawns
 * a creep, then raises its stored stats and experience by the increments. Each death of the
 * spawned creep schedules another spawn after respawnDelay, so each new creep loads larger values
 * than the last.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
namespace Moba
{
    public class MobaSpawnWandering : MonoBehaviour
    {
        public NetObserverIA observer_prefab;
        public DataStatus data_IA;
        public int experienceExpose;
        public DataStatus data_IAIncrement;
        public int experienceExposeInc;
        public float spawnFirstDelay = 2;
        public float respawnDelay = 3;
        public short characterTeam = 5;

        private void Start()
        {
            if (!NetworkServer.active)
            {
                Destroy(gameObject);
                return;
            }
            GameEvent.AddEventInitGame(InitGame);
        }
        private void InitGame()
        {
            StartCoroutine(Spawn(spawnFirstDelay));
        }
        IEnumerator Spawn(float delay)
        {
            yield return new WaitForSeconds(delay);
            LoadIA();
            // Runs after each spawn. For example, with hitPoint 100 and an increment of 20, the
            // stored value goes 100, 120, 140 over the first three spawns.
            IncrementStats();
        }
        public void LoadIA()
        {
            NetObserverIA obser = Instantiate(observer_prefab, transform.position, transform.rotation);

            obser.gameObject.AddComponent<ObserverExperienceExpose>().experienceExpose = experienceExpose;
            obser.NetworktypeIA = TypeIA.Creep;
            NetworkServer.Spawn(obser.gameObject);

            obser.LoadDataState(data_IA);
            obser.IA_Init(characterTeam, -1);

            // Every spawned creep subscribes, so the respawn chain continues for as long as creeps
            // keep dying.
            obser.eventHeroDead += OnSentinelDead;
        }

        private void OnSentinelDead(DataHeroDead obj)
        {
            StartCoroutine(Spawn(respawnDelay));
        }

        public void IncrementStats()
        {
            data_IA.hitPoint += data_IAIncrement.hitPoint;
            data_IA.magAtk += data_IAIncrement.magAtk;
            data_IA.phyAtk += data_IAIncrement.phyAtk;
            data_IA.phyDef += data_IAIncrement.phyDef;
            data_IA.magDef += data_IAIncrement.magDef;
            experienceExpose += experienceExposeInc;
        }
    }
}
