/*
 * Base component whose Init is called by AwakeInit during Awake.
 */
using UnityEngine;

public abstract class IInit : MonoBehaviour
{
    public abstract void Init();
}
