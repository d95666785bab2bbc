/*
 * Hands out spawn points in list order: each call takes and removes the first remaining
 * StartPoint, then passes its position and Euler rotation to the callback, whatever the team.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ConfigPoss_Asedio : ConfigPossStart
{
    public List <StartPoint> net_start_positions;
    public override void PositionToPlayer (int team, Action<Vector3, Vector3> dataPosition)
    {
        StartPoint startPoi = net_start_positions [0];
        net_start_positions.RemoveAt (0);
        dataPosition (startPoi.transform.position, startPoi.transform.eulerAngles);
    }
}
