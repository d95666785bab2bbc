/*
 * Chooses a player's spawn position and rotation for the current match. WordConfiguration stores
 * itself as the static instance in Awake. In Survival victory mode it returns the cached survival
 * player transform; otherwise it forwards to the spawn config for the selected game mode, falling
 * back to the free-for-all config. StartPoint marks spawn spots and draws them as scene gizmos.
 */
using Survival;
using System;
using UnityEngine;

public abstract class ConfigPossStart : MonoBehaviour
{
    public abstract void PositionToPlayer(int team, Action<Vector3, Vector3> dataPosition);
}

public class StartPoint : MonoBehaviour
{
    public Color colorSignal;
    public bool showAlways;
    public bool direction = true;
    public float dimecions = 1;

    /// <summary>
    /// showAlways chooses between drawing on every scene repaint and drawing only while the object
    /// is selected.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (showAlways)
        {
            Draw();
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (!showAlways)
        {
            Draw();
        }
    }

    private void Draw()
    {
        Gizmos.color = colorSignal;
        Gizmos.DrawSphere(transform.position, dimecions * 1);

        if (direction)
        {
            Gizmos.color = Color.cyan;
            // Two smaller spheres at 1 and 1.5 times dimecions along forward show which way the
            // spawn faces.
            Gizmos.DrawSphere(transform.position + dimecions * transform.forward * 1, dimecions * 0.5f);

            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.position + dimecions * transform.forward * 1.5f, dimecions * 0.25f);
        }
    }
}

public class WordConfiguration : MonoBehaviour
{
    public static WordConfiguration instance;
    [Header("Survival")]
    public SurvivalConfig survivalConfig_cache;
    public ConfigPoss_Todo configTodo;
    public ConfigPoss_Team configEquipo;
    public ConfigPoss_Asedio configAsedio;

    public int order_pk;
    public int loss_pk;

    void Awake()
    {
        instance = this;
    }

    public void PositionToPlayer(int team, System.Action<Vector3, Vector3> dataPosition)
    {
        var data = ActionNetManager.instance.dataMapConfig;

        if (data.mode_victory == ModeVictory.Survival)
        {
            dataPosition(survivalConfig_cache.player.position.Value, survivalConfig_cache.player.rotation.Value);
            return;
        }

        switch (data.mode_select)
        {
            case TypeGameMode.Equipo:
                configEquipo.PositionToPlayer(team, dataPosition);
                break;
            case TypeGameMode.Todos:
                configTodo.PositionToPlayer(team, dataPosition);
                break;
            case TypeGameMode.Asedio:
                configAsedio.PositionToPlayer(team, dataPosition);
                break;
            default:
                configTodo.PositionToPlayer(team, dataPosition);
                break;
        }
    }
}
