/*
 * For AI heroes, only links the record to its hero on the client: it parents itself under the kill
 * panel and takes the hero whose netId matches netId_hero_dead, with no client reaction to time
 * changes or destruction.
 */
using System.Collections.Generic;
using UnityEngine.Networking;

public class NetDataKillerPlayerIA : NetDataKiller
{
    public override void OnStartClient()
    {
        killerController = PanelGame_KillerController.instance;
        transform.SetParent(killerController.transform);

        List<DataHeroStatistics> datas = killerController.observersStatistics.data_heros;
        foreach (DataHeroStatistics data in datas)
        {
            if (data.observer.netId.Value == netId_hero_dead)
            {
                hero = data.observer;
                break;
            }
        }
    }

    public override void UpdateManual()
    {
    }

    public override void OnTimeDeadChange()
    {
    }

    void OnDestroy()
    {
    }
}
