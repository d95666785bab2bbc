/*
 * Server-side spawner for a destructible structure. When the scene loads, it creates and
 * network-spawns an AI observer with this structure's stats, team and experience value. While any
 * listed dependency is alive, the structure's hero is immune. The hero's death raises this
 * building's own onDead, so other structures can in turn list this one as a dependency, and it can
 * also end the match.
 */
using UnityEngine;
using UnityEngine.Networking;
namespace Moba
{
    public class MobaSpawnStructure : MobaBuildingDependencies
    {
        [Header("Condisiones")]
        public bool victoryOnKiller;
        public NetObserverIA observer_prefab;
        public DataStatus data_IA;
        public int experienceExpose;
        public MobaBuildingDependencies[] dependencies = new MobaBuildingDependencies[0];
        /// <summary>
        /// Team of the spawned structure. It also decides the winner when victoryOnKiller is set.
        /// </summary>
        public short characterTeam = 5;
        public float delayDestroy = 5;
        private void Start()
        {
            if (NetworkServer.active)
            {
                // Only the server registers the spawn, so clients receive the structure through
                // network spawning alone.
                GameEvent.AddEventLoadScene(LoadIA);
            }
        }
        public void LoadIA()
        {
            NetObserverIA obser = Instantiate(observer_prefab, transform.position, transform.rotation);

            obser.gameObject.AddComponent<ObserverExperienceExpose>().experienceExpose = experienceExpose;
            obser.NetworktypeIA = TypeIA.Structure;
            
            // Spawned before its stats and team are loaded.
            NetworkServer.Spawn(obser.gameObject);
            obser.LoadDataState(data_IA);
            obser.IA_Init(characterTeam, -1);

            obser.delayDestroy = delayDestroy;

            if (dependencies.Length > 0)
            {
                // Immunity is applied whenever the hero becomes active, and the counter below
                // lifts it. For example, with 2 dependencies the first death leaves 1 alive and
                // the structure stays immune; the second death reaches 0 and removes immunity.
                obser.name += "(INMUNE)";
                obser.eventHeroActive += (active) =>
                {
                    if (active)
                    {
                        obser.Hero()._status.inmuneAll = true;
                    }
                };
                int aliveDependencies = dependencies.Length;
                foreach (var d in dependencies)
                {
                    // Immunity is lifted only once every dependency has died. The checks guard
                    // against the observer or hero already being destroyed.
                    d.onDead += () =>
                    {
                        aliveDependencies--;
                        if (aliveDependencies <= 0 && obser && obser.Hero() && obser.Hero()._status.inmuneAll)
                        {
                            obser.Hero()._status.inmuneAll = false;
                        }
                    };
                }
            }
            obser.eventHeroDead += (dd) => { if (onDead != null)onDead(); };
            if (victoryOnKiller)
            {
                obser.eventHeroDead += (dd) =>
                {
                    //Si murió este edificio
                    int winTeam = characterTeam == 0 ? 1 : 0;

                    ControllerVictory.EndGameNetwork(winTeam);
                };
            }
        }

        private void OnDrawGizmosSelected()
        {
            // Editor-only lines from the structure to each dependency, drawn while it is selected.
            Gizmos.color = Color.yellow;
            foreach (var d in dependencies)
            {
                Gizmos.DrawLine(transform.position, d.transform.position);
            }
        }
    }
}
