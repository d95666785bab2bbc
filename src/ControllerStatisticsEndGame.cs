using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds what a match leaves for the "StatisticsEndGame" scene and, as that scene's controller,
/// shows the final table and goes on to the mode's scene.
/// </summary>
public class ControllerStatisticsEndGame : MonoBehaviour
{
    public static bool isServer;
    public static List<DataGrupHeroStadistics> grup_hero_statistics;
    public static SceneRedirect redirect;

    public Text fila_prefab;
    public Transform tabla;

    /// <summary>
    /// One row a hero, by team: nick, hero kills, creep kills and deaths.
    /// </summary>
    void Start()
    {
        fila_prefab.gameObject.SetActive(false);
        if (grup_hero_statistics == null)
            return;
        foreach (DataGrupHeroStadistics grup in grup_hero_statistics)
        {
            foreach (DataHeroStatistics hero in grup.integrants)
            {
                Text fila = Instantiate(fila_prefab, tabla);
                fila.text = "Equipo " + (grup.characterTeam + 1) + "  " + hero.nick_name + "  " + hero.count_killer_hero + " / " + hero.count_killer_crep + " / " + hero.count_dead;
                fila.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Adventure returns to the level map, or to the credits once the last world is won;
    /// Survival to its scene; Multiplayer to the multiplayer lobby.
    /// </summary>
    public void Continuar()
    {
        FindObjectOfType<Transicion_Panel>().Show(() =>
        {
            switch (redirect)
            {
                case SceneRedirect.Adventure:
                    Adventure.AdventureController.stateAdventurePanels = Adventure.AdventureController.StateAdventurePanels.SelectMap;
                    SceneManager.LoadScene(ControllerVictory.AdventureVictoryAllWorld ? "Creditos_1" : "Aventura");
                    break;
                case SceneRedirect.Survival:
                    SceneManager.LoadScene("Survival");
                    break;
                default:
                    SceneManager.LoadScene("Multijugador");
                    break;
            }
        }, 0.5f, false);
    }
}
