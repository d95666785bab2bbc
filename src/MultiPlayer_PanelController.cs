/*
 * Controls the multiplayer lobby screen: which of the create-or-join, map selection, join and
 * created-game panels is visible, and the broadcast that advertises a hosted game on the local
 * network. The static stateLobbyPanels picks the first panel when the scene loads and is reset to
 * Init after use. Network callbacks are hooked after the first frame and unhooked in OnDestroy,
 * and the panel destroys itself when the lobby raises eventInitGame. While hosting, the broadcast
 * string is rebuilt each time the lobby player count changes, and printBroad passes the current
 * broadcast data to listBroad once per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MultiPlayer_PanelController : MonoBehaviour
{
    public enum StateLobbyPanels
    {
        Init = 0,
        SelectMapa = 1,
        Join = 2
    }
    /// <summary>
    /// Static, so a value set before the scene loads chooses the starting panel in Awake;
    /// SelectMapa and Join take effect once and then fall back to Init.
    /// </summary>
    public static StateLobbyPanels stateLobbyPanels;
    public GameObject panel_CreateUnirse, panel_SelectMapa;
    public Panel_UnirsePartida panel_Unirse;
    public Panel_PartidaCreada panel_PartidaCreada;
    public Murtiplayer.MultiplayerRewardPopup rewardPopup;
    public ListBroadCast listBroad;
    /// <summary>
    /// Player count sent in the broadcast: 1 for the host at creation, then moved by one on each
    /// lobby change.
    /// </summary>
    public int countClient;
    Coroutine printBroadRoutine;


    void Awake()
    {
        HideAllPanel();

        switch (stateLobbyPanels)
        {
            case StateLobbyPanels.Init:
                panel_CreateUnirse.SetActive(true);
                break;
            case StateLobbyPanels.SelectMapa:
                panel_SelectMapa.SetActive(true);
                stateLobbyPanels = StateLobbyPanels.Init;
                break;
            case StateLobbyPanels.Join:
                ShowPanelUnirse();
                stateLobbyPanels = StateLobbyPanels.Init;
                break;
        }
    }

    IEnumerator Start()
    {
        // Waits one frame because ActionNetManager.instance is used directly below, while
        // RegisterDelegate polls until it exists.
        yield return null;
        ActionNetManager.instance.eventLobby.eventInitGame += DestroyPanel;
        StartCoroutine(LateStart());
        StartCoroutine(RegisterDelegate());
        rewardPopup.Init();
    }

    IEnumerator LateStart()
    {
        yield return new WaitForEndOfFrame();
        panel_PartidaCreada.RegistreEventPanelCreate();
        // Assigned with =, which replaces any handler already held rather than adding to it.
        ActionNetManager.instance.eventLobby.eventInitLoading = eventInitLoading;
    }

    public void DestroyPanel()
    {
        Destroy(gameObject);
    }

    public IEnumerator RegisterDelegate()
    {
        while (ActionNetManager.instance == null)
        { yield return null; }
        ActionNetManager.instance.onClientDisconect += BackPanelCreadoOnDisconnectClient;
        ActionNetManager.instance.onServerDisconect += BackPanelCreadoOnDisconnectServer;
    }

    public void BackPanelCreadoOnDisconnectServer()
    {
        panel_PartidaCreada.HidePanel();
        panel_SelectMapa.gameObject.SetActive(true);
    }

    /// <summary>
    /// On client disconnect, goes back to the join panel, which also restarts broadcast listening.
    /// </summary>
    public void BackPanelCreadoOnDisconnectClient()
    {
        FindObjectOfType<Transicion_Panel>().Show(() =>
        {
            panel_PartidaCreada.gameObject.SetActive(false);
            ShowPanelUnirse();
        },0,true);
    }

    public void ShowPanelUnirse()
    {
        // Listening starts each time the join panel opens; back(0) stops it.
        StartCoroutine(NetDiscovery.instance.CLIENT_initListener_Broadcast());
        panel_Unirse.gameObject.SetActive(true);
    }
    public void HideAllPanel()
    {
        panel_CreateUnirse.SetActive(false);
        panel_SelectMapa.SetActive(false);
        panel_Unirse.hide_Panel();
        panel_PartidaCreada.HidePanel();
    }

    public void GoSelectMapa()
    {
        FindObjectOfType<Transicion_Panel>().Show(() =>
        {
            panel_SelectMapa.gameObject.SetActive(true);
            panel_CreateUnirse.gameObject.SetActive(false);
        });
    }

    public void CreateServer()
    {
        // The map config is read before the transition and used inside its callback.
        DataMapConfig dmc = ActionNetManager.instance.dataMapConfig;
        FindObjectOfType<Transicion_Panel>().Show(() =>
        {
            panel_SelectMapa.gameObject.SetActive(false);
            countClient = 1;
            StartCoroutine(NetDiscovery.instance.SERVER_initEmit_Broadcast(GenerateDataEmit()));
            // Removing before adding keeps a single subscription of this handler when CreateServer
            // runs again.
            ActionNetManager.instance.onLobbyCountPlayerChange -= updateDataBroadCastEmit;
            ActionNetManager.instance.onLobbyCountPlayerChange += updateDataBroadCastEmit;
            ActionNetManager.instance.SetLimiteGame(dmc);
            ActionNetManager.instance.ServerStart();

            string name = DataStore1.dataUser.GetNick();
            // A loop from an earlier call is stopped so only one printBroad runs.
            if (printBroadRoutine != null)
                StopCoroutine(printBroadRoutine);
            printBroadRoutine = StartCoroutine(printBroad());
            // Shown name is the nick, an underscore and the game mode name.
            string nameServer = name + "_" + ClassTipeGameMode.GetNameGameMode(dmc.mode_select);
            panel_PartidaCreada.SetModoPartida(nameServer, dmc);
            ActionNetManager.instance.enableUpdateBroadCast = true;
        },0.3f);
    }

    public void updateDataBroadCastEmit(bool clientAdd)
    {
        // Without a NetDiscovery instance the change is ignored and countClient stays as it was.
        if (NetDiscovery.instance)
        {
            countClient += (clientAdd) ? 1 : -1;
            NetDiscovery.instance.UpdateData(GenerateDataEmit());            
        }
    }

    string GenerateDataEmit()
    {
        string nameServer = DataStore1.dataUser.GetNick();
        DataMapConfig dmc = ActionNetManager.instance.dataMapConfig;
        // Fields are joined with "/". Example: nick P1, mode 2, world 0, map 3, victory 1, 4
        // clients, bet 50 and count 1 give P1/2/0/3/1/4/50/1.
        string dataBroadCast = nameServer + "/" + (int)dmc.mode_select + "/" + dmc.world_select + "/" + dmc.map_select + "/" + (int)dmc.mode_victory + "/" + (int)dmc.number_client + "/"+ dmc.bet_honor +"/"+countClient;
        return dataBroadCast;
    }

    IEnumerator printBroad()
    {
        // Runs until stopped with StopCoroutine or until the object is destroyed.
        while (true)
        {
            listBroad.add_BroadCast(NetDiscovery.instance.broadcastData);
            yield return new WaitForSeconds(1);
        }
    }

    public void Listener()
    {
        FindObjectOfType<Transicion_Panel>().Show(() =>
        {
            panel_CreateUnirse.gameObject.SetActive(false);
            ShowPanelUnirse();
        });        
    }

    /// <summary>
    /// -1 leaves the lobby and loads the main scene, 0 stops listening and returns from join to
    /// create-or-join, 3 returns from map selection; other values do nothing.
    /// </summary>
    public void back(int tipo_back)
    {
        if (tipo_back == -1)
        {
            FindObjectOfType<Transicion_Panel>().Show(()=> {

                ActionNetManager.DestroyLobby();
                SceneManager.LoadScene("ScenaPrincipal");
            });
        }
        else if (tipo_back == 0)
        {
            FindObjectOfType<Transicion_Panel>().Show(()=> {
                NetDiscovery.instance.stopListener();
                panel_Unirse.gameObject.SetActive(false);
                panel_CreateUnirse.gameObject.SetActive(true);
            });
        }
        else if (tipo_back == 3)
        {
            FindObjectOfType<Transicion_Panel>().Show(()=> {
                panel_CreateUnirse.gameObject.SetActive(true);
                panel_SelectMapa.gameObject.SetActive(false);
            });
        }
    }

    public void eventInitLoading()
    {

    }

    public void showPanelLobbyController()
    {
        gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        // Unhooks the handlers added in Start and RegisterDelegate so the manager stops calling
        // into this destroyed panel.
        if (ActionNetManager.instance)
        {
            ActionNetManager.instance.onClientDisconect -= BackPanelCreadoOnDisconnectClient;
            ActionNetManager.instance.onServerDisconect -= BackPanelCreadoOnDisconnectServer;
            ActionNetManager.instance.eventLobby.eventInitGame -= DestroyPanel;
        }
    }
}
