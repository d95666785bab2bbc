// The rest of EffectFollowHero (EffectFollowHero.cs), missing from the scripts: how far above the
// hero the effect sits.
using UnityEngine;

public partial class EffectFollowHero
{
    public Vector3 offset;
}
