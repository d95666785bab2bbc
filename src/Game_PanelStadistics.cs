using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game_PanelStadistics : MonoBehaviour {

	public PanelStadistic_ItenEquipo itenEquipo_prefab;
	public PanelStadistic_ItenHero itenHero_prefab;

	public List<PanelStadistic_ItenEquipo> itenEquipo_list;
	public List<PanelStadistic_ItenHero> itenHero_list;

	/// <summary>
	/// The prefabs sit in the scene as templates and are hidden so that only their clones show.
	/// </summary>
	void Start(){
		itenEquipo_prefab.gameObject.SetActive(false);
		itenHero_prefab.gameObject.SetActive(false);
	}

    public void Mostrar(List<DataGrupHeroStadistics> data_grup_hero, EndGameState stateLocal, int teamVictory = -1) {
        var dataMapConfig = ActionNetManager.instance.dataMapConfig;
        var observerLocal = HeroContend.instance.ObserversPlayer().Find(o => o.isLocalPlayer);

        if(dataMapConfig.mode_select == TypeGameMode.Todos){
            var itenEqui = GameObject.Instantiate(itenEquipo_prefab, transform);
            itenEqui.Init("Jugadores", stateLocal);
            itenEquipo_list.Add(itenEqui);
        }

        for (int i = 0; i < data_grup_hero.Count; i++) {
            var team = data_grup_hero[i];

            var state = stateLocal;
            // Only Victory and GameOver are worked out again for each team. In Deathmatch,
            // Survival and TimeOut the first team in the list is marked the winner, so the
            // caller's ordering matters. In Moba the winner is the team whose characterTeam equals
            // teamVictory. Other modes keep the local result for every team, and Disconnect and
            // None pass through unchanged.
            if(state == EndGameState.Victory || state == EndGameState.GameOver){
                if(dataMapConfig.mode_victory == ModeVictory.Deathmatch  || 
                   dataMapConfig.mode_victory == ModeVictory.Survival    ||
                   dataMapConfig.mode_victory == ModeVictory.TimeOut){
                    state = (i == 0) ? EndGameState.Victory : EndGameState.GameOver;
                }else if(dataMapConfig.mode_victory == ModeVictory.Moba){
                    state = (teamVictory == team.characterTeam) ? EndGameState.Victory : EndGameState.GameOver;
                }
            }

            if(dataMapConfig.mode_select != TypeGameMode.Todos){
                var itenEqui = GameObject.Instantiate(itenEquipo_prefab, transform);
                // Team labels count from one: characterTeam 0 is shown as Equipo 1.
                itenEqui.Init("Equipo " + (team.characterTeam + 1), state);
                itenEquipo_list.Add(itenEqui);
            }

            for (int j = 0; j < team.integrants.Count; j++) {
                var DataHeroStatistics = team.integrants[j];
                var iten = GameObject.Instantiate(itenHero_prefab, transform);

                iten.Init(DataHeroStatistics, team.characterTeam, dataMapConfig.mode_victory, state);
                itenHero_list.Add(iten);
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, but both lists are emptied immediately so the
    /// next Mostrar starts from an empty table.
    /// </summary>
    public void Clear() {
        for (int i = 0; i < itenEquipo_list.Count; i ++) {
            Destroy(itenEquipo_list[i].gameObject);
        }
        itenEquipo_list.Clear();
        for (int i = 0; i < itenHero_list.Count; i ++) {
            Destroy(itenHero_list[i].gameObject);
        }
        itenHero_list.Clear();
    }
}
