/*
 * Client-side view of a dead human hero's respawn countdown. When it starts on the client, it
 * parents itself under the kill panel, finds the hero whose netId matches, announces itself
 * through onDataKillerPlayerCreated and pushes the current time_dead to onUpdateTime. Later
 * time_dead changes are pushed the same way, and onDestroy fires when the object is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

public class NetDataKillerPlayer : NetDataKiller
{
    public Action<short> onUpdateTime;
    public Action onDestroy;

    public override void OnStartClient()
    {        
        killerController = PanelGame_KillerController.instance;
        transform.SetParent(killerController.transform);

        List<DataHeroStatistics> datas = killerController.observersStatistics.data_heros;
        foreach (DataHeroStatistics data in datas)
        {            
            // If no statistics entry has this netId, hero stays unset.
            if (data.observer.netId.Value == netId_hero_dead)
            {
                hero = data.observer;
                break;
            }
        }

        if (killerController.onDataKillerPlayerCreated != null)
            killerController.onDataKillerPlayerCreated(this);

        UpdateManual();
    }

    public override void UpdateManual()
    {
        if (onUpdateTime != null)
        {
            onUpdateTime(time_dead);
        }
    }

    public override void OnTimeDeadChange()
    {
        UpdateManual();
    }

    void OnDestroy()
    {
        if (onDestroy != null)
        {
            onDestroy();
        }
    }
}
