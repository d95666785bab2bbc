/*
 * Spawns a structure unit on the server when the scene loads. While any building listed in
 * dependencies is alive, the structure is immune. Each dependency's onDead counts down, and the
 * last one lifts the immunity. When the structure dies it fires its own onDead, so buildings can
 * chain. It also swaps simple creeps for mega creeps and, if victoryOnKiller is set, ends the game
 * in favour of the other team.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
    public class MobaSpawnBuild : MobaBuildingDependencies
    {
        [Header("Condisiones")]
        public bool victoryOnKiller;

        public NetObserverIA observer_prefab;
        public DataStatus data_IA;
        public int experienceExpose; //experiencia a exponer cuando muera

        public short characterTeam = 5;
        public float delayDestroy = 5f;

        public MobaBuildingDependencies[] dependencies = new MobaBuildingDependencies[0];

        public GameObject simpleCreeps;
        public GameObject megaCreeps;

        void Start ()
        {
            if (!NetworkServer.active)
            {
                // Clients drop the spawner entirely; only the server creates the structure.
                Destroy (gameObject);
                return;
            }

            GameEvent.AddEventLoadScene (LoadIA);
        }

        public void LoadIA ()
        {
            NetObserverIA r = Instantiate (observer_prefab, transform.position, transform.rotation);

            //expose experience
            ObserverExperienceExpose observerExperience = r.gameObject.AddComponent<ObserverExperienceExpose> ();
            observerExperience.experienceExpose = experienceExpose;

            r.NetworktypeIA = TypeIA.Structure;
            NetworkServer.Spawn (r.gameObject);

            r.LoadDataState (data_IA);
            r.IA_Init (characterTeam, -1);
            r.delayDestroy = delayDestroy;

            if (dependencies.Length > 0)
            {
                r.name += "(INMUNE)";

                r.eventHeroActive += (bool active) =>
                {
                    if (active)
                    {
                        r.Hero ()._status.inmuneAll = true;
                    }
                };

                // Counter captured by the closures below. A dependency listed twice counts twice
                // and is subscribed twice.
                int aliveDependencies = dependencies.Length;
                foreach (MobaBuildingDependencies d in dependencies)
                {
                    d.onDead +=
                    () =>
                    {
                        // Immunity is removed once every dependency has died.
                        aliveDependencies--;
                        if (aliveDependencies <= 0 && r && r.Hero () && r.Hero ()._status.inmuneAll)
                        {
                            r.Hero ()._status.inmuneAll = false;
                        }
                    };
                }
            }

            r.eventHeroDead += (DataHeroDead dd) =>
            {
                if (onDead != null)
                    onDead ();

                // Both creep objects must be assigned, or this throws when the structure dies.
                simpleCreeps.SetActive (false);
                megaCreeps.SetActive (true);
            };

            if (victoryOnKiller)
            {
                r.eventHeroDead += (DataHeroDead dd) =>
                {
                    // Any team other than 0 hands victory to team 0: characterTeam 1 or 5 both
                    // give 0, and characterTeam 0 gives 1.
                    int other = characterTeam == 0 ? 1 : 0;
                    ControllerVictory.EndGameNetwork (other);
                };
            }
        }

        /// <summary>
        /// Editor aid that draws a yellow line to each dependency while the spawner is selected.
        /// </summary>
        private void OnDrawGizmosSelected ()
        {
            Gizmos.color = Color.yellow;
            foreach (MobaBuildingDependencies d in dependencies)
            {
                Gizmos.DrawLine (transform.position, d.transform.position);
            }
        }

    }
}
