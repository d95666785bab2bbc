/*
 * Runs a survival match. On game start it makes sure a progress record exists, then a coroutine
 * shows the map banner and plays each wave group in order. Each wave spawns its instances through
 * SpawnInstance and waits until its enemies are gone. Progress is saved as each wave starts.
 * Finishing every group queues the configured reward for the menu's reward popup, and the end-game
 * event stops the whole sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Coliseo.Personajes.Control;
using System.Linq;
using Photon.Pun;
using DataGame;
using System;
using UnityEngine.Networking;

namespace Survival
{
    public class SurvivalEventsController : MonoBehaviour
    {

        public ControllerVictory ControllerVictory;
        public SpawnInstance spawnInstance;
        public SurvivalConfig survivalConfig_cache; //En este configs se cargaban los info que se utilizaran en el survival
        public CartelSurvivalMap cartelSurvivalMap;
        public CartelOleada cartelOleada;
        private void Start() {
            cartelSurvivalMap.Init(false);
            GameEvent.AddEventInitGame(InitGame);
            GameEvent.AddEventEndGame(EndGame);
        }

        void InitGame(){
            // Saves only when CreateInfo reports that it added a new record.
            if (DataStore2.SurvivalDataDB.listSurvivalInfo.CreateInfo(survivalConfig_cache.idSurvival)){
                IOJson.Save(DataStore2.SurvivalDataDB);
            }
            StartCoroutine(InitCartel());
        }

        void EndGame(int team_victory){
            // This stops InitEvents and every pending LoadInstance, because all of them were
            // started on this component.
            StopAllCoroutines();
        }

        IEnumerator InitCartel(){
            // Wave tracking opens before the first delay and closes in InitEvents only after the
            // last group.
            ControllerEliminatedEnemies.StartWaitForWaves();
            yield return new WaitForSeconds(1f);
            cartelSurvivalMap.Show(survivalConfig_cache.info.name, survivalConfig_cache.eventSurvival.groups.Count);
            yield return InitEvents();
        }

        IEnumerator InitEvents()
        {
            yield return new WaitForSeconds(survivalConfig_cache.eventSurvival.delayStart);
            List<GroupInstanceSetting> events = survivalConfig_cache.eventSurvival.groups;
            for (int i = 0; i < events.Count; i++)
            {
                yield return new WaitForSeconds(survivalConfig_cache.eventSurvival.delayBetweenEvent);
                // Yielding the nested enumerator runs the wave inside this coroutine, so the next
                // group's delay starts only after the current wave is cleared.
                yield return (LoadEvent(events[i], i));
            }
            Debug.Log("End Survival");
            // Passing events.Count marks every wave as reached. The reward is queued and saved
            // only when BestEventReached returns true for that count.
            if(DataStore2.SurvivalDataDB.listSurvivalInfo.BestEventReached(survivalConfig_cache.idSurvival, events.Count)){
                DataStore2.SurvivalDataDB.reward.Add(new SurvivalReward{
                    idSurvival = survivalConfig_cache.idSurvival,
                    diamond = survivalConfig_cache.reward.diamond,
                    honor = survivalConfig_cache.reward.honor,
                    oro = survivalConfig_cache.reward.oro
                });
                IOJson.Save(DataStore2.SurvivalDataDB);
            }
            // This line is not reached if EndGame stopped the coroutine first.
            ControllerEliminatedEnemies.EndWaitForWaves();
        }

        IEnumerator LoadEvent(GroupInstanceSetting groupInstance, int indexEvent)
        {
            yield return(new WaitForSeconds(groupInstance.delayStart));
            // Wave numbers are shown 1-based, so indexEvent 0 appears as wave 1.
            cartelOleada.Show(indexEvent + 1);
            for (int i = 0; i < groupInstance.instances.Count; i++)
            {
                // Instances start 0.1 s apart as separate coroutines, and each then waits its own
                // delaySpawn. PreSpawn runs at once, so spawnInstance.Wait cannot finish while any
                // instance is still pending.
                StartCoroutine(LoadInstance(groupInstance.instances[i], i));
                yield return new WaitForSeconds(0.1f);
            }
            // The 0-based index stored here equals the number of waves already started before this
            // one; for example, it is 2 when the third wave begins.
            if(DataStore2.SurvivalDataDB.listSurvivalInfo.BestEventReached(survivalConfig_cache.idSurvival, indexEvent)){
                IOJson.Save(DataStore2.SurvivalDataDB);
            }
            yield return spawnInstance.Wait();
        }

        IEnumerator LoadInstance(InstanceSetting instance, int indexEvent)
        {
            spawnInstance.PreSpawn(instance);
            yield return new WaitForSeconds(instance.delaySpawn);            
            spawnInstance.Spawn(instance);
        }
    }
}
