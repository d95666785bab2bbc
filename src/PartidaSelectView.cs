/*
 * Detail panel for the game picked in the list. It shows the map image, names, player slots and
 * join icon, and joins the game through a transition, first asking the honor popup when the game
 * carries a bet. partida_actual and that game's partidaSelectView point at each other while it is
 * shown, so broadcast updates refresh the slots. quitarModoPartida breaks that link and empties
 * the panel.
 */
using System.Linq;
using UnityEngine.UI;
using UnityEngine;

public class PartidaSelectView : MonoBehaviour
{
    public PopupHonor popupHonor;
    public PartidaClientsView clientView;
    public MapDB map_db;
    public BroadCastPartidaCreada partida_actual = null;
    [Header("Modo Partida")]

    public Image img_modo_partida;
    public Text t_name_mapa;
    public Text t_modo_game;
    public Text t_cantidad;
    public Text t_victoria;

    public Button b_join;
    public Image i_join;
    public Sprite[] joinState;
    public Panel_UnirsePartida panel_unirse;
    public Panel_Conectando panelConectando;

    void OnEnable()
    {
        quitarModoPartida();
    }

    /// <summary>
    /// Always clears first; a map index outside the multiplayer world's map list leaves the panel
    /// empty and the join button off.
    /// </summary>
    public void mostrarModoPartida(BroadCastPartidaCreada partida_select)
    {
        quitarModoPartida();

        if (!mapaValido(partida_select.mapConfig.map_select))
            return;

        partida_actual = partida_select;

        clientView.gameObject.SetActive(true);
        b_join.interactable = true;

        int map_select = partida_actual.mapConfig.map_select;
        img_modo_partida.sprite = map_db.GetWorldMultiplayer().maps[map_select].img_map;

        partida_actual.partidaSelectView = this;
        actualizarConeccionesListas(partida_select);

        GenerateDescripcion(getNameMapa(partida_actual.mapConfig).Name, ClassTipeGameMode.GetNameGameMode(partida_actual.mapConfig.mode_select), ClassTipeGameMode.GetNumberNumberClient(partida_actual.mapConfig.number_client), ClassTipeGameMode.GetNameModeVictory(partida_actual.mapConfig.mode_victory), !(partida_actual.mapConfig.bet_honor == 0));
    }

    public void GenerateDescripcion(string name_map, string modo_game, int cantidad, string modo_victoria, bool bet_honor)
    {
        t_name_mapa.text = name_map;
        t_modo_game.text = modo_game;
        t_cantidad.text = cantidad + " Jugadores";
        t_victoria.text = modo_victoria;

        // joinState[1] marks a game with an honor bet, and joinState[0] one without.
        i_join.sprite = joinState[bet_honor ? 1 : 0];
    }

    public void actualizarConeccionesListas(BroadCastPartidaCreada bc)
    {
        clientView.UpdateClientView(bc.mapConfig.clients_connected, ClassTipeGameMode.GetNumberNumberClient(bc.mapConfig.number_client));
    }

    SettingMap getNameMapa(DataMapConfig mapConfig)
    {
        return map_db.GetWorldMultiplayer().maps[mapConfig.map_select];
    }

    bool mapaValido(int map_select)
    {
        return map_select >= 0 && map_select < map_db.GetWorldMultiplayer().maps.Count();
    }

    /// <summary>
    /// Returns the description from the first mode entry that matches the game mode and also lists
    /// the victory mode; otherwise it returns No defined.
    /// </summary>
    public string getDescriptionMapa(DataMapConfig mapConfig)
    {
        if (!mapaValido(mapConfig.map_select))
            return "No defined";
        SettingMode[] mods = map_db.GetWorldMultiplayer().maps[mapConfig.map_select].mode;
        for (int i = 0; i < mods.Length; i++)
        {
            if (mods[i].mode_game == mapConfig.mode_select)
            {
                for (int k = 0; k < mods[i].victory.Length; k++)
                {
                    if (mods[i].victory[k].mode_victory == mapConfig.mode_victory)
                    {
                        return mods[i].victory[k].description;
                    }
                }
            }
        }
        return "No defined";
    }

    public void quitarModoPartida()
    {
        clientView.gameObject.SetActive(false);
        b_join.interactable = false;

        i_join.sprite = joinState[0];

        t_name_mapa.text = string.Empty;
        t_modo_game.text = string.Empty;
        t_cantidad.text = string.Empty;
        t_victoria.text = string.Empty;

        if (partida_actual != null)
        {
            partida_actual.partidaSelectView = null;
        }
        partida_actual = null;
    }

    /// <summary>
    /// With a bet, connecting waits for the popup's confirmation. If the panel was cleared in the
    /// meantime, for example because the game's signal expired, the join button is no longer
    /// interactable and nothing happens.
    /// </summary>
    public void connectClient()
    {
        if (partida_actual.mapConfig.bet_honor > 0)
        {
            popupHonor.ShowPopup(() =>
            {
                if (b_join.interactable)
                {
                    connectClient(partida_actual.fromAddress);
                }
            }, partida_actual.mapConfig.bet_honor);
        }
        else
        {
            connectClient(partida_actual.fromAddress);
        }
    }

    /// <summary>
    /// The 1f goes to the three-argument Transicion_Panel.Show as the wait after the action. The
    /// action stops listening for broadcasts, starts the client on the given address, clears this
    /// panel, hides the join panel and shows the connecting overlay.
    /// </summary>
    public void connectClient(string ip_address)
    {
        FindObjectOfType<Transicion_Panel>().Show(() =>
        {
            NetDiscovery.instance.stopListener();
            ActionNetManager.instance.ClientStart(ip_address);
            quitarModoPartida();
            panel_unirse.hide_Panel();
            panelConectando.Mostrar();
        }, 1f, false);
    }
}
