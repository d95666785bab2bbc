/*
 * Builds and manages the player slots for one game mode. activar destroys the old slots and picks
 * the ConfigRanuras whose client count matches the map config. It then clones the left or right
 * slot template for each entry and sets each slot's position and team icons. The lobby fills,
 * moves and clears players through these slots. It also reads per-team occupancy and stat totals,
 * indexed by each slot's team.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One slot layout, chosen by its number of clients; each entry gives one slot's team.
/// </summary>
[System.Serializable]
public class ConfigRanuras {
    public string name;
    public NumberClient numberClient;
    public ConfigRanura[] configRanura;
}

public class ContenedorRanuras : MonoBehaviour {
    public Panel_PartidaCreada partidaCreada;
    public Partida_Ranura partida_ranura_prefab_L;
    public Partida_Ranura partida_ranura_prefab_R;
    //Creadas
    public List<Partida_Ranura> ranuras;
    public ConfigRanuras[] configRanura;
    [Header("Configuracion Ranuras")]
    public TypeGameMode mode = TypeGameMode.None;
    DataMapConfig mapConfig;

    public void activar (bool activar, DataMapConfig mapConfig) {
        // Old slots are removed first, so repeated activation does not stack copies.
        removeRanuras();

        // The templates stay hidden; only their clones are shown.
        partida_ranura_prefab_R.gameObject.SetActive(false);
        partida_ranura_prefab_L.gameObject.SetActive(false);
        this.mapConfig = mapConfig;

        gameObject.SetActive(activar);
        if (activar) {
            ConfigRanuras cf = getConfigRanura();
            generateRanuras(cf);

            for (int i = 0; i < ranuras.Count; i++) {
                Sprite[] iconG = partidaCreada.uiRunasDB.getIconoGema(ranuras[i].team, i);
                ranuras[i].init(getPositionRanuraX(i), i, iconG [0], iconG [1]);
                ranuras[i].desactivarComponentes();
            }
        }
    }

    /// <summary>
    /// With exactly six slots, slots 0, 2 and 4 get +offset and slots 1, 3 and 5 get -offset. Any
    /// other count puts every slot at 0.
    /// </summary>
    float getPositionRanuraX(int i) {
        if (ranuras.Count == 6) {
            if (i < ranuras.Count / 2) {
                if (i == 1) {
                    return -partidaCreada.desplzamiento_x_ranura;
                } else {
                    return partidaCreada.desplzamiento_x_ranura;
                }
            } else {
                if (i == 4) {
                    return partidaCreada.desplzamiento_x_ranura;
                } else {
                    return -partidaCreada.desplzamiento_x_ranura;
                }
            }
        } else {
            return 0;
        }
    }

    /// <summary>
    /// The first half of the entries use the left template and the rest use the right one. With 5
    /// entries, 5/2 is 2, so indices 0 and 1 go left.
    /// </summary>
    Partida_Ranura getPartidaRanura (ConfigRanuras cf, int index_ranura) {
        if (index_ranura < cf.configRanura.Length / 2) {
            return partida_ranura_prefab_L;
        } else {
            return partida_ranura_prefab_R;
        }
    }

    void generateRanuras (ConfigRanuras cf) {
        for (int i = 0; i < cf.configRanura.Length; i++) {
            ConfigRanura config = cf.configRanura[i];
            Partida_Ranura prefab = getPartidaRanura(cf, i);
            // The clone is parented under the template's parent, so it appears beside it.
            Partida_Ranura r = Instantiate(prefab, prefab.transform.parent);
            r.team = config.index_team;
            ranuras.Add(r);
            r.gameObject.SetActive(true);
        }
    }

    void removeRanuras () {
        foreach (var item in ranuras) {
            Destroy(item.gameObject);
        }
        ranuras.Clear();
    }

    ConfigRanuras getConfigRanura () {
        for (int i = 0; i < configRanura.Length; i++) {
            if (mapConfig.number_client == configRanura[i].numberClient) {
                return configRanura[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Adds each occupied slot's player stats into its team's cell. Team values index a six-cell
    /// array, so they must be 0 to 5.
    /// </summary>
    public float[] GetStats () {
        float[] t = new float[6];
        foreach (var item in ranuras) {
            if (item.hasPlayer()) {
                t[item.team] += item.playerL.dataPlayerLobby.stats;
            }
        }
        return t;
    }

    public int[] getCountRanuraOcupadas () {
        int[] t = new int[6];
        foreach (var item in ranuras) {
            if (item.hasPlayer()) {
                t[item.team]++;
            }
        }
        return t;
    }

    public bool hasRanuraDisponible () {
        foreach (var item in ranuras) {
            if (!item.hasPlayer()) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Empties every slot and hides the container, keeping the slot objects.
    /// </summary>
    public void removePlayer () {
        foreach (var item in ranuras) {
            item.removePlayer();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Places the player in the first free slot and returns its index, or -1 when all slots are
    /// taken.
    /// </summary>
    public int addPlayer (Online_NetPlayerLobby local_player_lobby) {
        for (int i = 0; i < ranuras.Count; i++) {
            if (!ranuras[i].hasPlayer()) {
                ranuras[i].setPlayer(local_player_lobby);
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Moves a player only from an occupied slot to an empty one. Returns the player's resulting
    /// index, which is the source index when nothing moves.
    /// </summary>
    public int changeRanura (int index_desde, int index_hasta) {
        Partida_Ranura ss_desde = ranuras[index_desde];
        Partida_Ranura ss_hasta = ranuras[index_hasta];
        if (ss_desde.hasPlayer() && !ss_hasta.hasPlayer()) {
            ss_hasta.setPlayer(ss_desde.playerL);
            ss_desde.removePlayer();
            return index_hasta;
        }
        return index_desde;
    }
}
