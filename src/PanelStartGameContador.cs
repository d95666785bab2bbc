/*
 * Runs the pre-game countdown once the lobby raises eventRedyForStart. EventRedyForStart
 * unsubscribes itself, shows the countdown, stops the host's broadcast and plays start_game from
 * the beginning. sumar advances the shown number until count reaches mas_count, then readies the
 * host's local player, takes any honor bet and fires eventInitLoading. Subscription waits for
 * ActionNetManager.instance and is removed again in OnDestroy.
 */
using System.Collections;
using System.Linq;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;

public class PanelStartGameContador : MonoBehaviour
{
    public int count;
    public bool incremental = true;
    public int mas_count = 2;

    public GameObject fondo;
    public Text texto;
    public Animator anima;

    void Start()
    {
        StartCoroutine(RegisterDelegate());
    }

    public IEnumerator RegisterDelegate()
    {
        while (ActionNetManager.instance == null)
        { yield return null; }
        ActionNetManager.instance.eventLobby.eventRedyForStart += EventRedyForStart;
    }

    public void EventRedyForStart()
    {
        // Unsubscribes first so one subscription starts the countdown only once.
        ActionNetManager.instance.eventLobby.eventRedyForStart -= EventRedyForStart;
        fondo.SetActive(true);
        texto.gameObject.SetActive(true);

        // Only a running server with discovery present stops its broadcast.
        if (NetworkServer.active && NetDiscovery.instance)
        {
            ActionNetManager.instance.enableUpdateBroadCast = false;
            StartCoroutine(NetDiscovery.instance.stopBroadcast());
        }

        gameObject.SetActive(true);
        count = 0;
        anima.Play("start_game", 0, 0);
    }

    public void sumar()
    {
        // With mas_count 2: the first call sets count 1 and shows 2 + 1 - 1 = 2, the second shows
        // 1, the third finds count equal to mas_count and ends the countdown.
        if (count < mas_count)
        {
            count++;
            anima.Play("start_game_conteo", 0, 0);
            texto.text = string.Empty + (mas_count + 1 - count);
        }
        else
        {
            anima.Play("empty", 0, 0);
            count = 0;
            ReadyClienteLocalServer();
            texto.gameObject.SetActive(false);
            if (ActionNetManager.instance.dataMapConfig.bet_honor > 0)
            {
                ApplyBetHonor();
            }
            
            // eventInitLoading is called only when something has been assigned to it.
            if (ActionNetManager.instance.eventLobby.eventInitLoading != null)
            {
                ActionNetManager.instance.eventLobby.eventInitLoading();
            }
        }
    }

    private void ApplyBetHonor()
    {
        ActionNetManager ins = ActionNetManager.instance;

        // Equal glory is enough; the bet is deducted, saved and passed to the reward popup as a
        // negative amount.
        if (DataStore1.dataUser.recursos.gloria >= ins.dataMapConfig.bet_honor)
        {
            DataStore1.dataUser.recursos.gloria -= ins.dataMapConfig.bet_honor;
            DataStore1.SaveDataUser();

            Murtiplayer.MultiplayerRewardPopup.showCartel = true;
            Murtiplayer.MultiplayerRewardPopup.honor = -ActionNetManager.instance.dataMapConfig.bet_honor;

            Debug.Log("Restando [" + ins.dataMapConfig.bet_honor + "] de honor");
            // Counts non-null lobby slots that are Online_NetPlayerLobby with an Authorized user;
            // amountBetHonor is that count times the bet, so three such players at 50 give 150.
            int num_cliens = ins.lobbySlots.Where(t => t != null).OfType<Online_NetPlayerLobby>().Where(t => t.dataPlayerLobby.user_authorized == UserAuthorized.Authorized).Count();
            ins.amountBetHonor = num_cliens * ins.dataMapConfig.bet_honor;
        }
        else
        {
            Debug.LogError("ERROR:EL USUARIO NO TIENE LA CANTIDAD DE HONOR NECESARIA");
            // Without enough glory it logs an error and quits the application.
            Application.Quit();
        }
    }

    public void ReadyClienteLocalServer()
    {
        // Only the server side sends the local lobby player's ready message.
        if (NetworkServer.active)
        {
            NetPlayerLobby player = ActionNetManager.LocalPlayerLobby();
            player.SendReadyToBeginMessage();
        }
    }

    private void OnDestroy()
    {
        if (ActionNetManager.instance)
        {
            ActionNetManager.instance.eventLobby.eventRedyForStart -= EventRedyForStart;
        }
    }
}
