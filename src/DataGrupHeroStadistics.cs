/*
 * Groups the statistics of the heroes on one team and scores that team for the active victory
 * mode. The constructor starts the list with one member and records the team. Evaluate either adds
 * up hero or creep kills across all members or counts the members still alive, then scales the
 * result by 1000.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataGrupHeroStadistics {

    public int characterTeam = -1;
    // integrantes del equipo
    public List<DataHeroStatistics> integrants = new List<DataHeroStatistics>();

    /// <summary>
    /// Suma total de puntos del equipo
    /// </summary>
    public float Evaluate(ModeVictory modeVictory) {
        switch (modeVictory) {
            case ModeVictory.Moba :
                return GetKillsHero() * 1000;

            case ModeVictory.Survival:
                return GetKillsCrep() * 1000;

            case ModeVictory.Aventura:
                return GetKillsCrep() * 1000;

            case ModeVictory.Deathmatch :
                return GetKillsHero() * 1000;

            // A member counts as alive only while its count_dead is zero. For example, four
            // members with one of them dead twice gives 3 * 1000 = 3000, and an empty team scores
            // 0.
            case ModeVictory.LastStand:
                // entre mas vivos mejor
                int vivos = integrants.Count;
                for (int i = 0; i < integrants.Count; i++) {
                    if(integrants[i].count_dead != 0){
                        vivos--;
                    }
                }
                return vivos * 1000;
                
            case ModeVictory.TimeOut:
                return GetKillsHero() * 1000;

            // Any mode not listed above scores 0.
            default:
                return 0;
        }
    }

    /// <summary>
    /// The short team number is widened into the int field.
    /// </summary>
    public DataGrupHeroStadistics(DataHeroStatistics d_hero, short characterTeam) {
        integrants.Add(d_hero);
        this.characterTeam = characterTeam;
    }

    public int GetKillsHero() {
        int kills = 0;
        for (int i = 0; i < integrants.Count; i++) {
            kills += integrants[i].count_killer_hero;
        }
        return kills;
    }

    public int GetKillsCrep() {
        int kills = 0;
        for (int i = 0; i < integrants.Count; i++) {
            kills += integrants[i].count_killer_crep;
        }
        return kills;
    }
}
