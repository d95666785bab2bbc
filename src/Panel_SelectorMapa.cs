/*
 * Builds the host's game setup form as a chain of dropdowns. Each dropdown is filled from the
 * choice above it and writes its own choice into dataMapConfig. A map fills the modes, and a mode
 * fills the client counts and victory conditions. A victory mode that needs a number fills
 * count_data. Each dropdown saves its index to prefs on change and restores it after being filled,
 * which runs its handler and so cascades down the chain. CreatePartida hands the config to the
 * network manager and starts the server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Panel_SelectorMapa : MonoBehaviour
{
    public MultiPlayer_PanelController panelController;
    public MapDB map_db;
    public DataMapConfig dataMapConfig;
    SettingMap mapa_select;

    [Header("mapa")]
    public Image icon_mapa;


    [Header("options")]
    public Selector_Drop name_map;
    public Selector_Drop modo_juego;
    public Selector_Drop modo_clients;
    public Selector_Drop modo_victory;
    public Selector_Drop count_data;
    public Selector_Drop bet_honor;

    

    void Start()
    {
        LoadMaps();
        LoadHonor();
    }
    /// <summary>
    /// Offers bets of 0, 10, 20, 30 and 40 up to the user's glory; for example, glory 25 gives 0,
    /// 10 and 20.
    /// </summary>
    void LoadHonor()
    {
        List<string> l = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            int t = (i * 10);
            if ((int)DataStore1.dataUser.recursos.gloria >= t)
            {
                l.Add(t+string.Empty);
            }
            else
            {
                break;
            }
        }

        bet_honor.setModo(l, (i) => { ChangeBetHonor(i); });
        bet_honor.LoadState();
    }
    
    public void ChangeBetHonor (int index) {
        bet_honor.SaveState();
        // The option index maps back to the bet as index times 10, matching the list built in
        // LoadHonor.
        dataMapConfig.bet_honor = (index * 10);
    }
    public void LoadMaps () {
        List<string> l = new List<string>();
        var world = map_db.GetWorldMultiplayer();
        for (int i = 0; i < world.maps.Length; i++) {
            l.Add(world.maps[i].Name + string.Empty);
        }
        name_map.setModo(l, MapaSelect);
        name_map.LoadState();
    }


    public void MapaSelect (int Mapa) {
        name_map.SaveState();
        mapa_select = map_db.GetWorldMultiplayer().maps[Mapa];
        // The world index is fixed at 0 for the multiplayer world.
        dataMapConfig.world_select = 0;
        dataMapConfig.map_select = Mapa;

        List<string> l = new List<string>();
        for (int i = 0; i < mapa_select.mode.Length; i++) {
            l.Add(ClassTipeGameMode.GetNameGameMode(mapa_select.mode[i].mode_game) + string.Empty);
        }
        icon_mapa.sprite = mapa_select.img_map;

        modo_juego.setModo(l, ChangeSelectMode);
        modo_juego.LoadState();
    }

    public void ChangeSelectMode (int index) {
        modo_juego.SaveState();

        // Out-of-range indices are ignored, leaving the config and the lower dropdowns unchanged.
        if (index>=0&& index< mapa_select.mode.Length) {
            dataMapConfig.mode_select = mapa_select.mode[index].mode_game;
            ClientSelect(mapa_select.mode[index]);
            VictorySelect(mapa_select.mode[index]);
        }
    }

    public void ClientSelect (SettingMode mode_game) {
        List<string> l = new List<string>();
        for (int i = 0; i < mode_game.mode_client.Length; i++) {
            l.Add(ClassTipeGameMode.GetNumberNumberClient(mode_game.mode_client[i]) + " Jugadores");
        }
        
        // The mode is captured so the handler knows which client list its index refers to.
        SettingMode mg = mode_game;
        modo_clients.setModo(l, (i) => { ChangeSelectClient(mg,i); });
        modo_clients.LoadState();
    }

    public void ChangeSelectClient (SettingMode mode_game, int index) {
        modo_clients.SaveState();
        if (index >= 0 && index < mode_game.mode_client.Length) {
            dataMapConfig.number_client = mode_game.mode_client[index];
        }
    }


    public void VictorySelect (SettingMode mode_game) {
        List<string> l = new List<string>();
        for (int i = 0; i < mode_game.victory.Length; i++) {
            SettingVictory sv = mode_game.victory[i];
            l.Add(ClassTipeGameMode.GetNameModeVictory(sv.mode_victory) + string.Empty);
        }
        SettingMode mg = mode_game;
        modo_victory.setModo(l, (i) => { ChangeModeVictory(mg,i); });
        modo_victory.LoadState();
    }

    public void ChangeModeVictory (SettingMode mode_game, int index) {
        modo_victory.SaveState();
        if (index >= 0 && index < mode_game.victory.Length) {
            dataMapConfig.mode_victory = mode_game.victory[index].mode_victory;
            // count_data stays hidden unless the victory mode takes a number: minutes for TimeOut
            // or deaths for Deathmatch.
            count_data.gameObject.SetActive(false);
            switch (dataMapConfig.mode_victory) {
                case ModeVictory.TimeOut:
                CoundDataSelect(mode_game.victory[index], "Minutos");
                break;
                case ModeVictory.Deathmatch:
                CoundDataSelect(mode_game.victory[index], "Muertes");
                break;
            }
        }
    }

    public void CoundDataSelect (SettingVictory mode_victory, string type) {
        count_data.gameObject.SetActive(true);
        List<string> l = new List<string>();
        for (int i = 0; i < mode_victory.data.Length; i++) {
            int t = mode_victory.data[i];
            l.Add(t + " " + type);
        }
        SettingVictory mvg = mode_victory;
        count_data.setModo(l, (i) => { ChangeCoundData(mvg, i); });
        count_data.LoadState();
    }

    public void ChangeCoundData (SettingVictory mode_victory,int index) {
        count_data.SaveState();
        // Stores the raw number behind the label, for example 10 for "10 Minutos".
        dataMapConfig.count_data = mode_victory.data[index];
    }

    public void CreatePartida () {
        // The config is handed over before the server is created.
        ActionNetManager.instance.dataMapConfig = dataMapConfig;
        panelController.CreateServer();
    }
}
