/*
 * Drives the created-game lobby panel. RegistreEventPanelCreate wires the lobby network events to
 * this panel. The panel picks the slot container matching the configured mode and delegates joins,
 * insertions and moves to it. SetModoPartida clears the old container, stores the new config and
 * activates the matching container. ShowPanel shows the start button only on the host and the
 * honor pot only when a bet is set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Panel_PartidaCreada : MonoBehaviour
{
    public float desplzamiento_x_ranura;
    public MultiPlayer_PanelController controlPanels;
    public HeroDB HeroDB;
    public Sprite iconoNull;
    public AmountHonor amountHonor;
    public Text texto_PartidaCreada;
    public ButtonComenzar b_comenzar;
    public UIRunasDB uiRunasDB;

    public ContenedorRanuras[] modos;
    /// <summary>
    /// Next id given to a joining player; reset for each new game.
    /// </summary>
    short _idPlayers = 0;

    public void RegistreEventPanelCreate() {
        ActionNetManager.instance.eventLobby.serverAcceptClient = AcceptClient;
        ActionNetManager.instance.eventLobby.eventSetModoPartida = SetModoPartida;
        ActionNetManager.instance.eventLobby.eventInsertClientInRanura = InsertPlayerInRanura;
        ActionNetManager.instance.eventLobby.eventAddClientInRanura = AddPlayerLobby;
        ActionNetManager.instance.eventLobby.eventEnterClientInLobby = EnterClientInLobby;
        ActionNetManager.instance.eventLobby.eventChangeRanura = ChangeRanura;
    }

    /// <summary>
    /// A client is accepted only while the current container has a free slot.
    /// </summary>
    bool AcceptClient () {
        return GetContenedorRanuraActual().hasRanuraDisponible();
    }

    /// <summary>
    /// Returns the slot the player ends up in, narrowed to short for the event.
    /// </summary>
    short ChangeRanura(int indexRanuraDesde, int indexRanuraHasta)
    {
        ContenedorRanuras ranuras = GetContenedorRanuraActual();
       return (short) ranuras.changeRanura(indexRanuraDesde, indexRanuraHasta);
    }

    void EnterClientInLobby (Online_NetPlayerLobby playerL) {
        ShowPanel();
    }

    /// <summary>
    /// Places a player at a slot index received through the lobby event. An occupied slot is logged
    /// and left unchanged.
    /// </summary>
    void InsertPlayerInRanura (Online_NetPlayerLobby playerL, short indexRanura) {
        Partida_Ranura p = GetContenedorRanuraActual().ranuras[indexRanura];
        if (!p.hasPlayer()) {
            p.setPlayer(playerL);
        } else {
            Debug.LogError("Index incorrecto");
        }
    }

    public ContenedorRanuras GetContenedorRanuraActual () {
        // Returns null when no container has the selected mode.
        return modos.Where(t => t.mode == ActionNetManager.instance.dataMapConfig.mode_select).FirstOrDefault();
    }

    public void HidePanel () {
        this.gameObject.SetActive(false);
        foreach (var item in modos) {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The hero bar is hidden while this panel is open and restored when it closes.
    /// </summary>
    void OnEnable () {
        HeroLocalView.EnableBarra(false);
    }

    void OnDisable () {
        HeroLocalView.EnableBarra(true);
    }

    public void ShowPanel () {
        b_comenzar.gameObject.SetActive(NetworkServer.active);
        this.gameObject.SetActive(true);
        amountHonor.Show(ActionNetManager.instance.dataMapConfig.bet_honor>0);
    }

    public short AddPlayerLobby(Online_NetPlayerLobby playerLobby)
    {
        // Ids count up from 0 in join order; for example, the third join gets 2.
        playerLobby.Networkid_player = _idPlayers++;
        ContenedorRanuras c = GetContenedorRanuraActual();
        return (short)c.addPlayer(playerLobby);
    }

    public void SetModoPartida(string namePartida, DataMapConfig dataMapConfig)
    {
        _idPlayers = 0;
        texto_PartidaCreada.text = namePartida;
        // The container is looked up before the new config is stored, so the previous mode's
        // container is the one cleared.
        ContenedorRanuras ranuras = GetContenedorRanuraActual();
        if (ranuras != null) {
            ranuras.removePlayer();
        }
        ActionNetManager.instance.dataMapConfig = dataMapConfig;
        LoadModo();
    }

    void LoadModo()
    {
        ContenedorRanuras ranuras = GetContenedorRanuraActual();
        ranuras.activar(true,ActionNetManager.instance.dataMapConfig);
    }

    public void back () {
        // The host stops broadcasting and, after the transition, stops the server; a client only
        // disconnects its own player.
        if (NetworkServer.active) {
            var anm = ActionNetManager.instance;
            anm.enableUpdateBroadCast = false;
            StartCoroutine(NetDiscovery.instance.stopBroadcast());
            FindObjectOfType<Transicion_Panel>().Show(() => {
                ActionNetManager.instance.ServerStopToBack();
            }, 1f, false);
        } else {
            Partida_Ranura p = GetRanuraLocal();
            if (p) {
                p.DesconectarPlayer();
            }
        }
    }

    public Partida_Ranura GetRanuraLocal()
    {
        // The local slot is the occupied one whose player is the local lobby player.
        foreach (var item in GetContenedorRanuraActual().ranuras) {
            if (item.hasPlayer() && item.isPlayerInterno()) {
                return item;
            }
        }
        return null;
    }

    public bool movePlayerInRanuras(int index_ranura_desde, int index_ranura_hasta)
    {

        return false;
    }

    public void ComenzarConteo()
    {
        ActionNetManager.instance.SendRedyForStart();
    }
}
