using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The NavMeshAgent helpers the AI calls, as NavigationExtension.x(agent, v) or as agent.x(v).
/// </summary>
public static class NavigationExtension
{
    public static void isStopped(this NavMeshAgent agent, bool stopped)
    {
        agent.isStopped = stopped;
    }

    public static void stoppingDistance(this NavMeshAgent agent, float distance)
    {
        agent.stoppingDistance = distance;
    }

    public static void setDestination(this NavMeshAgent agent, Vector3 destination)
    {
        agent.destination = destination;
    }
}
