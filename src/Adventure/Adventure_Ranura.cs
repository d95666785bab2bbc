/*
 * One player slot in the created-room panel, used on both host and client. SetPlayer binds a lobby
 * player, writes the slot's team onto it and starts a coroutine. That coroutine waits until the
 * player's data has loaded, then shows the hero icon, name, nick and level. Once the slot is
 * shown, the host gets a close control on remote players' slots and a client readies its own
 * player automatically. When the bound player raises its destroy event, the slot clears itself and
 * its button becomes clickable again.
 */
using DevionGames.UIWidgets;
using Networking;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Adventure
{
    /// <summary>
    /// esta clase se ejecuta en el servidor y en el cliente
    /// </summary>
    public class Adventure_Ranura : MonoBehaviour
    {
        /// <summary>
        /// SetPlayer copies this value, cast to short, onto the player, so a slot left at -1 gives
        /// its player team -1.
        /// </summary>
        public int team = -1;
        public Adventure_CreatedGame CreatedGame;
        public Online_NetPlayerLobby playerL;
        public HeroDB HeroDB;
        public int index_ranura;
        public Button b_ranura;
        public RectTransform rt_contend;
        public RectTransform rt_base;
        public Image img_ranura;
        public Image img_jugador;
        public Image img_escudo;
        public Image img_gema;
        public Text t_nick;
        public Text t_hero;
        public Text t_level;
        public GameObject cerrar;

        /// <summary>
        /// These four checks combine the side the player object runs on with whether it is the
        /// local lobby player; all of them read playerL, so a player must be bound.
        /// </summary>
        public bool isPlayerInternoEnServidor()
        {
            return playerL.isServer && isPlayerInterno();
        }

        public bool isPlayerExternoEnServidor()
        {
            return playerL.isServer && isPlayerExterno();
        }

        public bool isPlayerInternoEnCliente()
        {
            return !playerL.isServer && isPlayerInterno();
        }

        public bool isPlayerExternoEnCliente()
        {
            return !playerL.isServer && isPlayerExterno();
        }

        public bool isPlayerExterno() {
            return !playerL.isLocalPlayerLobby;
        }

        public bool isPlayerInterno()
        {
            return playerL.isLocalPlayerLobby;
        }

        public void init(int index_ranura, Sprite img_escudo, Sprite img_gema) {
            this.index_ranura = index_ranura;
            this.img_escudo.sprite = img_escudo;
            this.img_gema.sprite = img_gema;
        }

        /// <summary>
        /// The slot visuals are cleared first; when mostrar is false it stops there and the slot
        /// looks empty.
        /// </summary>
        public IEnumerator UpdateEstadoNextUpdate(bool mostrar) {
            desactivarComponentes();
            if (mostrar)
            {
                yield return loadImagen();
                rt_contend.gameObject.SetActive(true);
                if (isPlayerExternoEnServidor()) {
                    cerrar.SetActive(true);
                }
                // On a client, the local player's ready is sent as soon as its slot is shown.
                if (isPlayerInternoEnCliente())
                {
                    Redy();
                }
            }
        }

        private IEnumerator loadImagen()
        {
            bool cargado = false;
            while (!cargado)
            {
                // Polls once per frame and shows the placeholder icon until the player's data
                // reports loaded; RemovePlayer's StopAllCoroutines is the only other way out.
                if (playerL.dataPlayerLobby.data_loaded)
                {
                    // getIdHero is used directly as an index into AllHero.
                    HeroDB.HeroSetting locheroses = HeroDB.AllHero[playerL.dataPlayerLobby.getIdHero()];

                    img_jugador.sprite = locheroses.icono_0;
                    t_hero.text = locheroses.heroName;
                    t_nick.gameObject.SetActive(true);
                    t_nick.text = playerL.dataPlayerLobby.getNickName();
                    // Appending an empty string turns the level into text.
                    t_level.text = playerL.dataPlayerLobby.getLeveHero() + "";

                    cargado = true;
                    break;
                }
                else {
                    img_jugador.sprite = CreatedGame.iconoNull;
                }
                yield return null;
            }
        }

        public void desactivarComponentes()
        {
            rt_contend.gameObject.SetActive(false);
            cerrar.SetActive(false);
        }

        public void SetPlayer(Online_NetPlayerLobby playerL)
        {
            // The button stays disabled while the slot is occupied and is re-enabled in
            // RemovePlayer.
            b_ranura.interactable = false;
            this.playerL = playerL;
            this.playerL.Networkid_team = (short)team;
            StopCoroutine(UpdateEstadoNextUpdate(true));
            StartCoroutine(UpdateEstadoNextUpdate(true));
            // Assigning with = replaces any earlier destroy handler on the player, so only this
            // slot reacts to its removal.
            playerL.event_on_destroy = OnDisconectPlayer;
        }

        void OnDisconectPlayer() {
            RemovePlayer();
        }

        public void DesconectarPlayer()
        {
            // The slot itself is cleared only when the player then raises event_on_destroy.
            playerL.OnRemoveClicked();
        }

        void RemovePlayer()
        {
            StopAllCoroutines();
            playerL = null;
            desactivarComponentes();
            b_ranura.interactable = true;
        }

        /// <summary>
        /// verifica si la ranura tiene un jugador asignado
        /// </summary>
        public bool HasPlayer()
        {
            // Uses Unity's object truth test, so a destroyed player that is still referenced
            // counts as absent.
            return playerL?true:false;
        }

        public void Redy()
        {
            // Only a remote player seen from a client is skipped; on the host any bound player can
            // be readied here.
            if(!isPlayerExternoEnCliente())
                playerL.OnReadyClicked();
        }

        void OnDestroy()
        {
            if (playerL)
            { 
                // Detaching the handler keeps a later destroy of the player from calling back into
                // this destroyed slot.
                playerL.event_on_destroy = null;
            }
        }
    }
}
