/*
 * Runs queued spawn callbacks one at a time in first-in, first-out order, at most one every
 * delaySpawn seconds. The work is done by a coroutine started in Awake that loops for as long as
 * the object lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Moba {
    public class MobaSpawnQueue : MonoBehaviour
    {
        private static MobaSpawnQueue Instance;

        /// <summary>
        /// lista de funciones para spawnear los creeps de manera ordenada
        /// </summary>
        List<System.Action> listSapwnActions;

        public float delaySpawn = 0.5f;

        void Awake()
        {
            listSapwnActions = new List<System.Action> ();
            Instance = this;
            StartCoroutine(UpdateSpawn());
        }

        /// <summary>
        /// Requires Awake to have run first, since Instance is set there.
        /// </summary>
        public static void AddActionSpawn(System.Action actionSpawn)
        {
            Instance.listSapwnActions.Add(actionSpawn);
        }

        IEnumerator UpdateSpawn()
        {
            while(true)
            {
                if(listSapwnActions.Count != 0){

                    // A null entry is skipped but still takes a delaySpawn slot. With a delay of
                    // 0.5, three queued entries are handled about 0.5 s apart.
                    if (listSapwnActions [0] != null)
                        listSapwnActions [0] ();

                    listSapwnActions.RemoveAt (0);
                }
                yield return new WaitForSeconds (delaySpawn);
            }
        }
    }
}
