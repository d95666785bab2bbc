/*
 * End-of-match panel with three entry points: a victory or defeat view, a disconnection view and a
 * quick view without buttons. Each one shows the panel, chooses which banner is visible and hands
 * the team statistics to Game_PanelStadistics, which builds the rows. The mostrando flag records
 * whether rows from an earlier showing may still exist. Ocultar clears the rows and hides the
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game_PanelEndGame : MonoBehaviour {

    public Game_PanelStadistics panelStadistics;
    public GameObject botones;
    public GameObject Victoria;
    public GameObject Derrota;
    public GameObject Desconectado;
    public bool mostrando;

    public void Mostrar(List<DataGrupHeroStadistics> data_grup_hero, bool LocaVictoria, int teamVictory) {
        // Rows from a previous showing are destroyed first, so the table is not filled twice.
        if (mostrando) {
            panelStadistics.Clear();
        }
        mostrando = true;
        gameObject.SetActive(true);
        Victoria.gameObject.SetActive(LocaVictoria);
        Derrota.gameObject.SetActive(!LocaVictoria);
        Desconectado.gameObject.SetActive(false);
        botones.gameObject.SetActive(true);
        panelStadistics.Mostrar(data_grup_hero, LocaVictoria ? EndGameState.Victory : EndGameState.GameOver, teamVictory);

		// If a DemoEnemyManager object exists in the scene and the local side won, the saved
		// CurrentLevel preference goes up by one. GetInt returns 0 for a missing key, so the first
		// win stores 1.
		if(GameObject.Find("DemoEnemyManager") && LocaVictoria){
			int level = PlayerPrefs.GetInt("CurrentLevel");
			level++;
			PlayerPrefs.SetInt("CurrentLevel", level);
		}
    }

    public void MostrarDisconnect(List<DataGrupHeroStadistics> data_grup_hero) {
        if (mostrando) {
            panelStadistics.Clear();
        }
        mostrando = true;
        gameObject.SetActive(true);
        Desconectado.gameObject.SetActive(true);
        Victoria.gameObject.SetActive(false);
        Derrota.gameObject.SetActive(false);
        botones.gameObject.SetActive(true);
        // teamVictory is left at its default of -1 here.
        panelStadistics.Mostrar(data_grup_hero, EndGameState.Disconnect);
    }

    public void MostrarRapido(List<DataGrupHeroStadistics> data_grup_hero) {
        mostrando = true;
        gameObject.SetActive(true);
        Desconectado.gameObject.SetActive(false);
        Victoria.gameObject.SetActive(false);
        Derrota.gameObject.SetActive(false);
        botones.gameObject.SetActive(false);
        panelStadistics.Mostrar(data_grup_hero, EndGameState.None);
    }

    public void Ocultar() {
        panelStadistics.Clear();
        mostrando = false;
        gameObject.SetActive(false);
    }
}
