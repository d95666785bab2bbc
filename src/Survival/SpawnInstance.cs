/*
 * Spawns the characters of a wave and tracks when the wave is over. PreSpawn reserves a character
 * id before its delay, and Spawn swaps that reservation for a networked observer. Wait finishes
 * once no reservations remain and every tracked character has fired its death event.
 */
using System.Collections;
using System.Collections.Generic;
using Coliseo.Personajes.Control;
using Coliseo.Personajes.Movimientos;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Networking;

namespace Survival
{
    public class SpawnInstance : MonoBehaviour
    {
        public SurvivalEventsController survivalEventsController;
        public NetObserverIA observer_prefab;
        public TypeIA tipeIA;
        public List<int> preSpawned;
        public List<NetObserverIA> observersSpawned;

        public IEnumerator Wait(){
            return new WaitUntil(() => {
                return preSpawned.Count == 0 && observersSpawned.Count == 0;
            });
        }
        
        public void PreSpawn(InstanceSetting instance){
            preSpawned.Add(instance.idCharacter);
        }

        public void Spawn(InstanceSetting instance){
            // List.Remove drops a single occurrence, so two instances of the same character id
            // each clear their own reservation.
            preSpawned.Remove(instance.idCharacter);
            var character = survivalEventsController.survivalConfig_cache.GetCharacter(instance.idCharacter);
            var observer = Instantiate(observer_prefab, instance.position.Value, Quaternion.identity);
            observer.transform.eulerAngles = instance.rotation.Value;

            observer.NetworktypeIA = tipeIA;
            NetworkServer.Spawn(observer.gameObject);
            observer.LoadDataState(CharacterSetting.Generate(character));
            observer.IA_Init(character.characterTeam, -1);
            // Only characters on a team other than the local player's lobby team are tracked, so
            // allies never hold a wave open. Each tracked character removes itself when its death
            // event fires.
            if(observer.characterTeam != ActionNetManager.LocalPlayerLobby().id_team){
                observersSpawned.Add(observer);
                observer.eventHeroDead += (dataHeroDead) => observersSpawned.Remove(observer);
            }
        }
    }
}
