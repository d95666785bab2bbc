/*
 * Hands out spawn points for a free-for-all match from one shared list, ignoring the team
 * argument; each point is removed once used.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigPoss_Todo : ConfigPossStart
{
    public List<StartPoint> net_start_positions;
    public bool isRandom = true;

    public ConfigPoss_Todo()
    {
    }

    public override void PositionToPlayer(int team, System.Action<Vector3, Vector3> dataPosition)
    {
        // With isRandom off, points are taken in list order, always from the front.
        var iCurrentNSP = 0;
        if (isRandom)
        {
            iCurrentNSP = Random.Range(0, net_start_positions.Count);
        }

        var currentNSP = net_start_positions[iCurrentNSP];

        net_start_positions.RemoveAt(iCurrentNSP);

        dataPosition(currentNSP.transform.position, currentNSP.transform.eulerAngles);
    }
}
