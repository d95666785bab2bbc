// The project's NavigationExtension, missing from the scripts: the NavMeshAgent helpers the AI
// calls, as NavigationExtension.x(agent, v) or as agent.x(v).
using UnityEngine;
using UnityEngine.AI;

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
