/*
 * Lists saved survival maps whose version equals versionSurvival and starts a local game for the
 * one the player confirms. Start creates one Element per matching entry. SelectEvent opens the
 * popup, and its confirm callback runs the StarServer coroutine. That coroutine checks food, loads
 * the map file into the cached config, starts the server, waits a second, marks the local lobby
 * player ready and then charges the cost.
 */
using Survival;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Survival {
    public class SurvivalList : MonoBehaviour {
        public SurvivalConfig survivalConfig_cache;
        public PopupSurvival popupSurvival;
        public Element prefab;
        public List<Element> list;
        public Transform container;
        public GameObject panelBloqueo;
        public RecursoInsuficiente recursoInsuficiente;
        [Header("Versionado de los mapas (Survival)")]
        public int versionSurvival;

        private void Start() {
            // The template stays hidden; only its clones are shown.
            prefab.gameObject.SetActive(false);

            List<DataSurvivalMinimal> list = SurvivalIO.GetAllInfo();

            for (int i = 0; i < list.Count; i++) {
                if (list[i].versionSurvival == versionSurvival) {
                    CreateElement(list[i]);
                }
            }
        }

        public void CreateElement(DataSurvivalMinimal survival) {
            Element instance = Instantiate(prefab, container);
            instance.Init(survival);

            list.Add(instance);
        }

        public void SelectEvent(Element survivalEvent) {
            popupSurvival.ShowPopup(delegate {
                StartCoroutine(StarServer(survivalEvent));
            }, survivalEvent.dataSurvival.name);
        }

        public IEnumerator StarServer(Element survivalEvent) {
            if(DataStore1.dataUser.recursos.HasComida(survivalEvent.dataSurvival.cost)) {
                // With a server already active the coroutine does nothing, not even charging the
                // cost.
                if(!NetworkServer.active) {
                    panelBloqueo.SetActive(true);
                    if(SurvivalIO.ImportJson(survivalConfig_cache, Path.Combine(SurvivalIO.folderPath, survivalEvent.dataSurvival.fileName))) {
                        ActionNetManager.instance.dataMapConfig.world_select = survivalConfig_cache.idMap;
                        ActionNetManager.instance.ServerStart();
                        yield return new WaitForSeconds(1);
                        ReadyClientLocalServer();
                        // Food is taken only after the file loaded and the server started; a cost
                        // of zero or less skips both the deduction and the save.
                        if(survivalEvent.dataSurvival.cost > 0) {
                            DataStore1.dataUser.recursos.SubtractComida((uint)survivalEvent.dataSurvival.cost);
                            DataStore1.SaveDataUser();
                        }
                    } else {
                        // A failed load hides the blocking panel shown above.
                        panelBloqueo.SetActive(false);
                        print("Error al cargar el fichero: " + survivalEvent.dataSurvival.fileName);
                    }
                }
            } else {
                // Without enough food the insufficient-resources dialog is shown, and its callback
                // destroys the lobby.
                recursoInsuficiente.Mostrar(() => {
                    ActionNetManager.DestroyLobby();
                });
            }
        }

        public void ReadyClientLocalServer() {
            // Only acts while a server is running; otherwise no ready message is sent.
            if(NetworkServer.active) {
                NetPlayerLobby localPlay = ActionNetManager.LocalPlayerLobby();
                localPlay.SendReadyToBeginMessage();
            } 
        }
        
    }
}
