/*
 * Shows the honor pot as the number of authorized lobby players times the map's honor bet. It
 * refreshes each LateUpdate only when that count changes. Show(true) must run first, since it
 * caches the manager that UpdateState reads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AmountHonor : MonoBehaviour
{
    private ActionNetManager actionNetManager;
    public Text honorCount;

    int lastClients;

    public void Show(bool b)
    {
        if (b)
        {
            actionNetManager = ActionNetManager.instance;
            gameObject.SetActive(true);
            UpdateState(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void LateUpdate()
    {
        UpdateState(false);
    }

    void UpdateState(bool force)
    {
        int count = actionNetManager.lobbySlots.Where(t => t).OfType<Online_NetPlayerLobby>().Where(t => t.dataPlayerLobby.user_authorized == UserAuthorized.Authorized).Count();

        if (!force && count == lastClients)
        {
            return;
        }
        lastClients = count;
        // For example, 3 authorized players with a bet of 10 show 30.
        honorCount.text = (count * actionNetManager.dataMapConfig.bet_honor).ToString();
    }
}
