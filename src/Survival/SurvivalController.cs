/*
 * Controller for the survival menu scene. On Start it hides the download, update and popup panels,
 * lets the reward popup pay out any queued reward, and one frame later puts its handlers on
 * ActionNetManager's lobby events. Most handlers do nothing, AddPlayerLobby hands out player ids,
 * and the init-game event destroys this whole panel. Back leaves through a transition that tears
 * down the lobby and loads the main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Coliseo.Personajes.Control;
using UnityEngine.SceneManagement;

namespace Survival
{
    public class SurvivalController : MonoBehaviour
    {
        /// <summary>
        /// Next player id to hand out; it starts at 0 and goes up by one for each added player.
        /// </summary>
        short _idPlayers;
        public SurvivalDownload survivalDownload;
        public SurvivalFindUpdate survivalFindUpdate;
        public SurvivalRewardPopup rewardPopup;
        public PopupSurvival survivalPupup;
        
        private void Start() {
            StartCoroutine(RegistreEventLobby());
            survivalDownload.InitTransition(false);
            survivalFindUpdate.InitTransition(false);
            survivalPupup.InitTransition(false);
            // Init hides the popup when no reward is queued; otherwise it grants the newest
            // reward.
            rewardPopup.Init();
            
        }

        IEnumerator RegistreEventLobby(){
            yield return null;
            // Assigning with = replaces any handler already on these delegates. Only the three +=
            // subscriptions below add to existing lists, and OnDestroy removes those.
            ActionNetManager.instance.eventLobby.serverAcceptClient = new ServerAcceptClient(AcceptClient);
            ActionNetManager.instance.eventLobby.eventSetModoPartida = new EventSetModoPartida(SetModoPartida);
            ActionNetManager.instance.eventLobby.eventInsertClientInRanura = new EventInsertClientInRanura(InsertPlayerInRanura);
            ActionNetManager.instance.eventLobby.eventAddClientInRanura = new EventAddClientInRanura(AddPlayerLobby);
            ActionNetManager.instance.eventLobby.eventEnterClientInLobby = new EventEnterClientInLobby(EnterClientInLobby);
            ActionNetManager.instance.eventLobby.eventChangeRanura = new EventChangeRanura(ChangeRanura);
            ActionNetManager.instance.eventLobby.eventInitLoading = new SimpleEvent(InitLoading); //Inicia la carga del mapa
            ActionNetManager.instance.eventLobby.eventInitGame += DestroyPanel; //Inicia el juego
            ActionNetManager.instance.onClientDisconect += BackPanelCreadoOnDisconnectClient;
            ActionNetManager.instance.onServerDisconect += BackPanelCreadoOnDisconnectServer;
        }

        private void BackPanelCreadoOnDisconnectServer()
        {
        }

        private void BackPanelCreadoOnDisconnectClient()
        {
        }

        void DestroyPanel(){
            Destroy(gameObject);
        }

        void InitLoading()
        {
        }

        short ChangeRanura(int indexranuradesde, int indexranurahasta)
        {
            return 0;
        }

        void EnterClientInLobby(Online_NetPlayerLobby playerl)
        {
        }

        short AddPlayerLobby(Online_NetPlayerLobby playerl)
        {
            // Post-increment gives the first player 0 and the next one 1. In an unchecked context
            // the short wraps to -32768 after 32767.
            playerl.Networkid_player = _idPlayers++;
            return 1;
        }

        void InsertPlayerInRanura(Online_NetPlayerLobby playerl, short indexranura)
        {
        }

        void SetModoPartida(string namepartida, DataMapConfig datamapconfig)
        {
        }

        bool AcceptClient()
        {
            return false;
        }
        
        public void Back()
        {            
            FindObjectOfType<Transicion_Panel>().Show(()=> {
                ActionNetManager.DestroyLobby();
                SceneManager.LoadScene("ScenaPrincipal");               
            }, 0.5f);
        }

        /// <summary>
        /// The handlers added with += are removed; the other lobby event fields were replaced
        /// rather than added to.
        /// </summary>
        private void OnDestroy()
        {
            // A destroyed Unity object converts to false, so unsubscribing is skipped when the
            // manager is already gone.
            if (ActionNetManager.instance)
            {
                ActionNetManager.instance.onClientDisconect -= BackPanelCreadoOnDisconnectClient;
                ActionNetManager.instance.onServerDisconect -= BackPanelCreadoOnDisconnectServer;
                ActionNetManager.instance.eventLobby.eventInitGame -= DestroyPanel;
            }
        }



    }
}
