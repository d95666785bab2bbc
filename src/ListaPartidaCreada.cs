/*
 * Turns discovery broadcasts into a live list of joinable games. While enabled, ListaPartidaCreada
 * listens to NetDiscovery and parses each message into a BroadCastPartidaCreada. It then either
 * refreshes the entry with the same sender address or creates a list button for it, and every
 * LateUpdate it drops entries not heard from for more than 2.5 seconds. ClassTipeGameMode maps
 * numeric fields to enum values, and enum values to display text or player counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClassTipeGameMode
{
    public static TypeGameMode GetTypeGameModeById(int idTGM)
    {
        // Enum.ToObject accepts any int, so an id with no matching member still yields a value,
        // and the name lookups below then return their default text.
        return (TypeGameMode)Enum.ToObject(typeof(TypeGameMode), idTGM);
    }

    public static NumberClient GetTypeNumberClientById(int idNC)
    {
        return (NumberClient)Enum.ToObject(typeof(NumberClient), idNC);
    }

    public static ModeVictory GetTypeModeVictoryById(int idMV)
    {
        return (ModeVictory)Enum.ToObject(typeof(ModeVictory), idMV);
    }

    public static string GetNameGameMode(TypeGameMode tipo)
    {
        switch (tipo)
        {
            case TypeGameMode.Equipo:
                return "Por equipos";
            case TypeGameMode.Todos:
                return "Contra todos";
            case TypeGameMode.Asedio:
                return "Supervivencia";
            default:
                return "-----";
        }
    }

    /// <summary>
    /// Capacity used to size the player slots; unknown values give 0, which hides every slot in
    /// PartidaClientsView.
    /// </summary>
    public static int GetNumberNumberClient(NumberClient tipo)
    {
        switch (tipo)
        {
            case NumberClient.two:
                return 2;
            case NumberClient.four:
                return 4;
            case NumberClient.six:
                return 6;
            default:
                return 0;
        }
    }

    public static string GetNameModeVictory(ModeVictory tipo)
    {
        switch (tipo)
        {
            case ModeVictory.Deathmatch:
                return "Masacre";
            case ModeVictory.LastStand:
                return "Útimo en pie";
            case ModeVictory.Moba:
                return "Defender cristal";
            case ModeVictory.TimeOut:
                return "Tiempo fuera";
            case ModeVictory.Aventura:
                return "Aventura";
            case ModeVictory.Survival:
                return "Supervivencia";
            default:
                return "------";
        }
    }
}

[Serializable]
public class BroadCastPartidaCreada
{
    [NonSerialized]
    public float time_find;
    /// <summary>
    /// Seconds since this game was last heard, recalculated every frame by clearObsoleteSignal and
    /// shown in the inspector as a 0–3 slider.
    /// </summary>
    [Range(0, 3)]
    public float delay_find;

    public string fromAddress;

    public string nick;

    public DataMapConfig mapConfig;

    /// <summary>
    /// Set by ButtonPartidaCreada.setDataPartida when the row is created; actualizar, selectPartida
    /// and the cleanup all dereference it.
    /// </summary>
    public ButtonPartidaCreada button;

    /// <summary>
    /// Set only while PartidaSelectView is showing this game, so that updates can refresh its
    /// player slots.
    /// </summary>
    public PartidaSelectView partidaSelectView;

    public BroadCastPartidaCreada(string fromAddress, float time_find, string nick, DataMapConfig mapConfig)
    {
        this.fromAddress = fromAddress;
        this.time_find = time_find;
        this.mapConfig = mapConfig;
        this.nick = nick;
    }

    /// <summary>
    /// Copies a newer broadcast from the same host into this existing entry and resets its
    /// last-seen time to now. It then refreshes the row label and, if the game is being shown, the
    /// player slots.
    /// </summary>
    public void actualizar(BroadCastPartidaCreada actualizacion)
    {
        fromAddress = actualizacion.fromAddress;
        time_find = Time.time;
        mapConfig = actualizacion.mapConfig;
        nick = actualizacion.nick;
        button.setDataPartida(this);

        if(partidaSelectView)
        {
            partidaSelectView.actualizarConeccionesListas(this);
        }
    }
}

public class ListaPartidaCreada : MonoBehaviour
{
    public RectTransform listado;
    public ButtonPartidaCreada boton_prefab;
    public List<BroadCastPartidaCreada> listaPartidas;

    public ListBroadCast listBroadDebug;

    /// <summary>
    /// Seconds without a broadcast after which a game is removed from the list.
    /// </summary>
    float max_delay = 2.5f;
    void OnEnable()
    {
        boton_prefab.gameObject.SetActive(false);
        RegistrerDelegate(true);
    }

    void OnDisable()
    {
        RegistrerDelegate(false);
    }

    void LateUpdate()
    {
        clearObsoleteSignal();
    }

    void RegistrerDelegate(bool register)
    {
        if (register)
            NetDiscovery.instance.eventReceivedBroadcast += BroadcastReceived;
        else
            NetDiscovery.instance.eventReceivedBroadcast -= BroadcastReceived;
    }

    /// <summary>
    /// data is the message split on &lt;end&gt;, so data[0] is the payload. It is expected as eight
    /// slash-separated fields: nick/game mode/world/map/victory mode/player count/honor
    /// bet/connected clients. For nick/1/0/2/3/1/50/1 this gives world 0, map 2, bet 50 and one
    /// connected client. A field that does not parse keeps its default, None or 0.
    /// </summary>
    public void BroadcastReceived(string fromAddress, string[] data)
    {
        string dat = string.Empty;
        foreach (string d in data)
        {
            dat += d;
        }

        if (listBroadDebug != null)
            listBroadDebug.add_BroadCast(dat + " => " + data[0]);

        string v = data[0];
        if (v == null)
            return;
        // Any other field count means the message is ignored.
        string[] info = v.Split("/".ToCharArray());
        if (info.Length != 8)
            return;

        TypeGameMode tipo = TypeGameMode.None;
        NumberClient num_clients = NumberClient.None;
        ModeVictory mode_victory = ModeVictory.None;
        int world_select = 0;
        int map_select = 0;
        int cliens_conectados = 0;
        int bet_honor = 0;

        int typeMode;
        if (int.TryParse(info[1],out typeMode))
            tipo = ClassTipeGameMode.GetTypeGameModeById(typeMode);

        if (int.TryParse(info[2], out world_select))
        {

        }

        if (int.TryParse(info[3], out map_select))
        {

        }

        int typeMV;
        if (int.TryParse(info[4], out typeMV))
        {
            mode_victory = ClassTipeGameMode.GetTypeModeVictoryById(typeMV);
            // Games whose victory mode is Aventura or Survival are not listed.
            if (mode_victory == ModeVictory.Aventura || mode_victory == ModeVictory.Survival)
                return;
        }

        int typeNC;
        if (int.TryParse(info[5], out typeNC))
            num_clients = ClassTipeGameMode.GetTypeNumberClientById(typeNC);

        if (int.TryParse(info[6], out bet_honor))
        {

        }

        if (int.TryParse(info[7], out cliens_conectados))
        {

        }

        AddPartida(new BroadCastPartidaCreada(fromAddress, Time.time, info[0],new DataMapConfig { mode_select = tipo, number_client=num_clients, mode_victory=mode_victory, world_select = world_select, map_select = map_select, clients_connected = cliens_conectados, bet_honor = bet_honor }));
    }

    /// <summary>
    /// Hosts are keyed by sender address: a repeat broadcast updates the existing entry in place,
    /// so it never adds a second row.
    /// </summary>
    public void AddPartida(BroadCastPartidaCreada newPartida)
    {
        for (int i = 0; i < listaPartidas.Count; i++)
            if (listaPartidas[i].fromAddress.Equals(newPartida.fromAddress))
            {
                listaPartidas[i].actualizar(newPartida);
                return;
            }
        createButtonPartida(newPartida);
        listaPartidas.Add(newPartida);
    }

    ButtonPartidaCreada createButtonPartida(BroadCastPartidaCreada newPartida)
    {
        ButtonPartidaCreada button = Instantiate(boton_prefab);
        button.transform.SetParent(listado.transform);
        button.transform.localScale = Vector3.one;
        button.gameObject.SetActive(true);
        button.setDataPartida(newPartida);

        return button;
    }

    void OnDestroy()
    {
        RegistrerDelegate(false);
    }

    /// <summary>
    /// Deselects every row first, so only the given button ends up selected and shown in the detail
    /// view.
    /// </summary>
    public void selectPartida(ButtonPartidaCreada button)
    {
        foreach (BroadCastPartidaCreada data in listaPartidas)
        { 
            data.button.selectButton(false);
        }
        button.selectButton(true);
    }

    /// <summary>
    /// RemoveAt shifts later entries down, so i is decremented to check the entry that moved into
    /// that index. Destroying the button also clears the detail view if it was showing this game,
    /// through ButtonPartidaCreada.OnDestroy.
    /// </summary>
    public void clearObsoleteSignal()
    {
        for (int i = 0; i < listaPartidas.Count; i++)
        {
            listaPartidas[i].delay_find = Time.time - listaPartidas[i].time_find;
            if (listaPartidas[i].delay_find > max_delay)
            {
                Destroy(listaPartidas[i].button.gameObject);
                listaPartidas.RemoveAt(i);
                i--;
            }
        }
    }
}
