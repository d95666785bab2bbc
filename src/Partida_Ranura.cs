/*
 * Represents one player slot in the lobby. setPlayer stores the player, gives it this slot's team,
 * and starts a coroutine that waits until the player's data is loaded and authorized before
 * showing the hero, nick and level. On the host it then shows the kick control for remote players,
 * and a client's own player signals ready. removePlayer, also run when the player object is
 * destroyed, stops the coroutines and reopens the slot. Clicking an empty slot asks the server to
 * move the local player here.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Partida_Ranura : MonoBehaviour
{
    public Panel_PartidaCreada panel_partidaCreada;
    [HideInInspector]
    public Online_NetPlayerLobby playerL;
    public int index_ranura;
    public Button b_ranura;
    public RectTransform rt_contend, rt_base;
    public Image img_ranura, img_jugador, img_escudo,img_gema;
    public Text t_nick, t_hero, t_level;
    public GameObject cerrar;
    /// <summary>
    /// -1 until ContenedorRanuras assigns the team from its layout.
    /// </summary>
    public int team = -1;

    /// <summary>
    /// Each check combines playerL.isServer with whether playerL is the local lobby player, so a
    /// player must be set.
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
    public bool isPlayerExterno()
    {
        return ! playerL.isLocalPlayerLobby;
    }
    public bool isPlayerInterno()
    {
        return playerL.isLocalPlayerLobby;
    }

    public void init (float position_x, int index_ranura, Sprite img_escudo, Sprite img_gema) {
        SetPosition(position_x);
        this.index_ranura = index_ranura;
        this.img_escudo.sprite = img_escudo;
        this.img_gema.sprite = img_gema;
    }

    public void SetPosition (float position_x) {
        // Base and content share the same x so they stay aligned; the content's y is kept.
        rt_base.anchoredPosition = rt_contend.anchoredPosition = new Vector2(position_x, rt_contend.anchoredPosition.y);
    }

    public IEnumerator UpdateEstadoNextUpdate(bool mostrar)
    {
        desactivarComponentes();
        if (mostrar)
        {
            yield return loadDataRanura();
            rt_contend.gameObject.SetActive(true);
            if (isPlayerExternoEnServidor())
            {
                cerrar.SetActive(true);
            }
            if (isPlayerInternoEnCliente())
            {
                Redy();
            }
        }
    }

    IEnumerator loadDataRanura()
    {
        bool cargado = false;
        // Polls once per frame, showing the placeholder icon until the data is loaded and the user
        // is authorized.
        while (!cargado) {
            if (playerL.dataPlayerLobby.data_loaded&& playerL.dataPlayerLobby.user_authorized == UserAuthorized.Authorized)
            {
                var heroData = panel_partidaCreada.HeroDB.AllHero[playerL.dataPlayerLobby.getIdHero()];
                img_jugador.sprite = heroData.icono_0;
                t_hero.text = heroData.heroName;

                t_nick.gameObject.SetActive(true);
                t_nick.text = playerL.dataPlayerLobby.getNickName();
                t_level.text = playerL.dataPlayerLobby.getLeveHero() + string.Empty;
                cargado = true;
                break;
            }
            else
            {
                img_jugador.sprite = panel_partidaCreada.iconoNull;
                yield return null;
            }
        }
    }

    public void desactivarComponentes()
    {
        rt_contend.gameObject.SetActive(false);
        cerrar.SetActive(false);
    }

    public void setPlayer (Online_NetPlayerLobby playerL) {
        b_ranura.interactable = false;
        this.playerL = playerL;
        this.playerL.Networkid_team = (short)team;
        StopCoroutine(UpdateEstadoNextUpdate(true));
        StartCoroutine(UpdateEstadoNextUpdate(true));
        // When the player object is destroyed, this slot clears itself.
        playerL.event_on_destroy = onDisconectPlayer;
    }

    public void onDisconectPlayer()
    {
        removePlayer();
    }

    public void DesconectarPlayer()
    {
        playerL.OnRemoveClicked();
    }

    public void removePlayer()
    {
        StopAllCoroutines();
        playerL = null;
        desactivarComponentes();
        b_ranura.interactable = true;
    }

    public bool hasPlayer()
    {
        // Uses Unity's object-to-bool conversion, so a destroyed player also counts as absent.
        return playerL;
    }

    public void Redy()
    {
        // A remote player seen on a client never sends ready from here.
        if (!isPlayerExternoEnCliente())
            playerL.OnReadyClicked();
    }

    private void OnDestroy()
    {
        // Unhooks the callback so a later destroy of the player does not reach this removed slot.
        if(playerL)
        playerL.event_on_destroy = null;
    }
    public void moveToThisRanura()
    {
        if (!hasPlayer()) {
            // Takes the local player's slot from the panel and requests a move from that index to
            // this one.
            Partida_Ranura internalPartida = panel_partidaCreada.controlPanels.panel_PartidaCreada.GetRanuraLocal();
            internalPartida.playerL.CallCmd_SuggestChangeRanura(internalPartida.index_ranura, index_ranura);
        }
    }
}
