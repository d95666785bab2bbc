/*
 * Enables the host's start button on each LateUpdate, based on how many slots of the current
 * container are occupied per team. In team mode, teams 0 and 1 each need a player, unless the
 * victory mode is Moba. In free-for-all, at least two players across all teams are needed. Siege
 * can always start. The button is disabled first, so any other mode leaves it off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonComenzar : MonoBehaviour
{
    public Panel_PartidaCreada panel_partida_creada;
    public Button b_comenzar;
    private ActionNetManager actionNetManager;
    /// <summary>
    /// Fetches the manager instance on first use and caches it.
    /// </summary>
    private ActionNetManager GetActionNetManager { get { return actionNetManager ? actionNetManager : actionNetManager = ActionNetManager.instance; } }


    void LateUpdate () {
        int[] countRanuraOcupadas = panel_partida_creada.GetContenedorRanuraActual().getCountRanuraOcupadas();
        b_comenzar.interactable = false;
        switch (GetActionNetManager.dataMapConfig.mode_select) {
            case TypeGameMode.Equipo:
                if (countRanuraOcupadas[0] > 0 && countRanuraOcupadas[1] > 0) {
                    b_comenzar.interactable = true;
                } else if (GetActionNetManager.dataMapConfig.mode_victory == ModeVictory.Moba) {
                    b_comenzar.interactable = true;
                }
                break;
            case TypeGameMode.Todos:
                int sum = 0;
                for (int i = 0; i < countRanuraOcupadas.Length; i++) {
                    sum += countRanuraOcupadas[i];
                    // For example, counts of 1 and 1 reach a sum of 2 at index 1 and enable the
                    // button.
                    if (sum > 1) {
                        b_comenzar.interactable = true;
                        break;
                    }
                }
                break;
            case TypeGameMode.Asedio:
                b_comenzar.interactable = true;
                break;
        }
    }
}
