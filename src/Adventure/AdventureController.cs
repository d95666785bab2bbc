/*
 * Drives the adventure lobby screens. On start it hides the four panels, shows the one chosen by
 * the static stateAdventurePanels, and resets that value to Init. One frame later it hooks the
 * lobby network callbacks, which send joining, seating and room-full checks to the created-game
 * panel. When the game starts the whole object is destroyed. Client or server disconnects return
 * the user to the create/join panel or the level list.
 */
using DevionGames.GamingCore;
using Networking;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking.Match;
using UnityEngine.UI;

namespace Adventure
{
    public class AdventureController : MonoBehaviour
    {
        /// <summary>
        /// Being static, the value outlasts this object; Start reads it once to pick the first
        /// panel and puts it back to Init after SelectMap or Join.
        /// </summary>
        public static StateAdventurePanels stateAdventurePanels;

        public Adventure_CreateJoin CreateJoin;
        public Adventure_WordSelect WordSelect;
        public Adventure_LevelSelect LevelSelect;
        public Adventure_CreatedGame CreatedGame;

        [Tooltip("Configuracion de la aventura a jugar")]
        public DataMapConfig dataMapConfig;

        /// <summary>
        /// Ids for lobby players: SetModoPartida resets it to 0 and AddPlayerLobby post-increments
        /// it, so players get 0, 1, 2 in join order.
        /// </summary>
        private short _idPlayers;

        public enum StateAdventurePanels
        {
            Init,
            SelectMap,
            Join
        }

        void Start()
        {
            StartCoroutine(RegistreEventLobby());
            CreateJoin.Init(false);
            CreatedGame.Init(false);
            LevelSelect.Init(false);
            WordSelect.Init(false);
            switch (stateAdventurePanels)
            {
                case StateAdventurePanels.Init:
                    CreateJoin.Init(true);
                    break;
                case StateAdventurePanels.SelectMap:
                    LevelSelect.Init(true);
                    stateAdventurePanels = StateAdventurePanels.Init;
                    break;
                case StateAdventurePanels.Join:
                    CreateJoin.Init(true);
                    stateAdventurePanels = StateAdventurePanels.Init;
                    break;
            }
        }

        IEnumerator RegistreEventLobby()
        {
            // Waiting one frame defers every read of ActionNetManager.instance until after this
            // frame's Start calls have run.
            yield return null;
            // Callbacks assigned with = replace any earlier handler, while += subscriptions add to
            // the existing ones. OnDestroy removes the three += handlers.
            ActionNetManager.instance.eventLobby.serverAcceptClient = AcceptClient;
            ActionNetManager.instance.eventLobby.eventSetModoPartida = SetModoPartida;
            ActionNetManager.instance.eventLobby.eventInsertClientInRanura = InsertPlayerInRanura;
            ActionNetManager.instance.eventLobby.eventAddClientInRanura = AddPlayerLobby;
            ActionNetManager.instance.eventLobby.eventEnterClientInLobby = EnterClientInLobby;
            ActionNetManager.instance.eventLobby.eventChangeRanura = ChangeRanura;
            ActionNetManager.instance.eventLobby.eventInitLoading = InitLoading;
            ActionNetManager.instance.eventLobby.eventInitGame += DestroyPanel;
            ActionNetManager.instance.onClientDisconect += BackPanelCreadoOnDisconnectClient;
            ActionNetManager.instance.onServerDisconect += BackPanelCreadoOnDisconnectServer;
        }

        private void InitLoading()
        {
        }

        private short ChangeRanura(int indexranuradesde, int indexranurahasta)
        {
            return 0;
        }

        private void EnterClientInLobby(Online_NetPlayerLobby playerl)
        {
            CreatedGame.Show();
        }

        /// <summary>
        /// The id counter advances even when no slot is free; the return is the seated slot index,
        /// or -1 when all slots are taken.
        /// </summary>
        private short AddPlayerLobby(Online_NetPlayerLobby playerLobby)
        {
            playerLobby.Networkid_player = _idPlayers++;
            return CreatedGame.AddPlayerLobby(playerLobby);
        }

        private void InsertPlayerInRanura(Online_NetPlayerLobby playerl, short indexranura)
        {
            CreatedGame.InsertPlayerInRanura(playerl, indexranura);
        }

        public void SetModoPartida(String namepartida, DataMapConfig datamapconfig)
        {
            _idPlayers = 0;
            CreatedGame.SetModoPartida(namepartida, datamapconfig);
        }

        /// <summary>
        /// A new client is accepted only while at least one slot is still empty.
        /// </summary>
        bool AcceptClient() {
            return !CreatedGame.IsFilled();
        }

        void DestroyPanel()
        {
            Destroy(this.gameObject);
        }

        void BackPanelCreadoOnDisconnectServer()
        {
            CreatedGame.Hide();
            LevelSelect.MostrarLevels();
        }

        /// <summary>
        /// The panel swap runs inside the transition callback rather than immediately.
        /// </summary>
        private void BackPanelCreadoOnDisconnectClient()
        {
            FindObjectOfType<Transicion_Panel>().Show(() =>
            {
                CreatedGame.Hide();
                CreateJoin.Show();
            }, 0, true);
        }

        /// <summary>
        /// The Unity null check skips unsubscribing when the manager has already been destroyed,
        /// for example while the scene unloads.
        /// </summary>
        void OnDestroy()
        {
            if (ActionNetManager.instance)
            {
                ActionNetManager.instance.onClientDisconect -= BackPanelCreadoOnDisconnectClient;
                ActionNetManager.instance.onServerDisconect -= BackPanelCreadoOnDisconnectServer;
                ActionNetManager.instance.eventLobby.eventInitGame -= DestroyPanel;
            }
        }
    }
}
