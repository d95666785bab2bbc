using UnityEngine;

/// <summary>
/// How far above the hero the effect sits.
/// </summary>
public partial class EffectFollowHero
{
    public Vector3 offset;
}
