/*
 * Hands out spawn points for a two-team match. Each call picks a point from the requested team's
 * list and removes it, so no later player gets the same spot. It then passes the point's world
 * position and Euler angles to the callback. Team values other than 0 and 1 get no callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigPoss_Team : ConfigPossStart
{
    public List<StartPoint> net_start_positions_0;
    public List<StartPoint> net_start_positions_1;
    public bool isRandom = true;

    public ConfigPoss_Team()
    {
    }

    public override void PositionToPlayer(int team, System.Action<Vector3, Vector3> dataPosition)
    {
        if (team == 0)
        {
            var iCurrentNSP = 0;
            if (isRandom)
            {
                // Random.Range with int arguments excludes the upper bound, so the index stays
                // inside the list.
                iCurrentNSP = Random.Range(0, net_start_positions_0.Count);
            }

            var currentNSP = net_start_positions_0[iCurrentNSP];

            net_start_positions_0.RemoveAt(iCurrentNSP);

            dataPosition(currentNSP.transform.position, currentNSP.transform.eulerAngles);
        }
        else if (team == 1)
        {
            var iCurrentNSP = 0;
            if (isRandom)
            {
                iCurrentNSP = Random.Range(0, net_start_positions_1.Count);
            }

            var currentNSP = net_start_positions_1[iCurrentNSP];

            net_start_positions_1.RemoveAt(iCurrentNSP);

            dataPosition(currentNSP.transform.position, currentNSP.transform.eulerAngles);
        }
    }
}
