/*
 * Server-only spawner for one structure-type AI observer, created when the scene loads. It uses
 * the configured stats, team and experience value. On clients the object destroys itself, and the
 * spawned observer arrives through the network instead. Unlike MobaSpawnStructure, it attaches no
 * death, immunity or victory handlers.
 */
using UnityEngine;
using UnityEngine.Networking;
namespace Moba
{
    public class MobaSpawnSupplyDamage : MonoBehaviour
    {
        public NetObserverIA observer_prefab;
        public DataStatus data_IA;
        public int experienceExpose;
        public short characterTeam = 5;

        private void Start()
        {
            // Destroyed on clients so that only the server registers LoadIA.
            if (!NetworkServer.active)
            {
                Destroy(gameObject);
                return;
            }
            GameEvent.AddEventLoadScene(LoadIA);
        }
        public void LoadIA()
        {
            NetObserverIA obser = Instantiate(observer_prefab, transform.position, transform.rotation);

            obser.gameObject.AddComponent<ObserverExperienceExpose>().experienceExpose = experienceExpose;
            obser.NetworktypeIA = TypeIA.Structure;
            NetworkServer.Spawn(obser.gameObject);

            obser.LoadDataState(data_IA);
            obser.IA_Init(characterTeam, -1);
        }
        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.yellow;
        }
    }
}
