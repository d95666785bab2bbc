/*
 * Holds one hero's identity and match counters, copied from its network observer when the record
 * is created. Evaluate turns the counters into a score for the active victory mode. The observer
 * reference is kept alongside the copied values.
 */
using UnityEngine;

[System.Serializable]
public class DataHeroStatistics {

    public NetObserver observer;
    public int team;
    public int index_ranura;
    public short index_hero;
    public uint netId;
    public string nick_name;
    public int count_dead;
    public int count_killer_hero;
    public int count_killer_crep;

    /// <summary>
    /// Each kill is worth 1000 and each death costs 50. For example, 3 hero kills and 2 deaths give
    /// 3000 - 100 = 2900. Survival and Aventura count creep kills instead of hero kills. The
    /// integer result can be negative before it becomes a float.
    /// </summary>
    public float Evaluate(ModeVictory modeVictory) {
        switch (modeVictory) {
            case ModeVictory.Moba :
                return (this.count_killer_hero * 1000 - this.count_dead * 50);

            case ModeVictory.Survival:
                return (this.count_killer_crep * 1000 - this.count_dead * 50);

            case ModeVictory.Aventura:
                return (this.count_killer_crep * 1000 - this.count_dead * 50);

            case ModeVictory.Deathmatch :
                return (this.count_killer_hero * 1000 - this.count_dead * 50);

            case ModeVictory.LastStand:
                return (this.count_killer_hero * 1000 - this.count_dead * 50);
                
            case ModeVictory.TimeOut:
                return (this.count_killer_hero * 1000 - this.count_dead * 50);
           
            default:
                return 0;
        }
    }

    /// <summary>
    /// Counters start at zero and the identity fields are read from the observer once, here.
    /// index_ranura takes the observer's characterSimbol, and observer must not be null.
    /// </summary>
    public DataHeroStatistics(NetObserver observer) {
        this.count_dead = 0;
        this.count_killer_hero = 0;
        this.count_killer_crep = 0;
        this.index_ranura = observer.characterSimbol;
        this.index_hero = observer.index_hero;
        this.netId = observer.netId.Value;
        this.nick_name = observer.nickName;
        this.team = observer.characterTeam;
        this.observer = observer;
    }
}
