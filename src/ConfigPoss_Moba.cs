/*
 * Gives each player a spawn point from its own team's list and removes that point, so no two
 * players of a team get the same one; players on teams other than 0 and 1 get no position.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigPoss_Moba : ConfigPossStart
{
    public List<StartPoint> net_start_positions_0;
    public List<StartPoint> net_start_positions_1;

    public bool isRandom = true;

    public override void PositionToPlayer(NetPlayerGame player)
    {
        if (player.characterTeam == 0 )
        {
            int index = 0;
            // With isRandom off, index stays 0, so points are taken in list order: the first
            // player gets element 0, and the next gets what was element 1, since the removal
            // shifts it down.
            if (isRandom)
            {
                index = Random.Range(0, net_start_positions_0.Count);
            }
            StartPoint sp = net_start_positions_0[index];
            net_start_positions_0.RemoveAt(index);
            player.SetStartTransform(sp.transform.position, sp.transform.eulerAngles);
        }
        else if(player.characterTeam == 1)
        {
            int index = 0;
            if (isRandom)
            {
                index = Random.Range(0, net_start_positions_1.Count);
            }

            StartPoint sp = net_start_positions_1[index];
            net_start_positions_1.RemoveAt(index);
            player.SetStartTransform(sp.transform.position, sp.transform.eulerAngles);
        }
    }

}
