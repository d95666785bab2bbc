// Stand-in for the X-Weapon Trail asset's XWeaponTrail (namespace Xft): a weapon's swing trail.
// Nothing is drawn; it keeps whether the trail is on, headless.
using UnityEngine;

namespace Xft
{
    public class XWeaponTrail : MonoBehaviour
    {
        /// <summary>Whether the trail is on (Activate) or off (Deactivate).</summary>
        public bool IsActive { get; private set; }

        public void Activate() { IsActive = true; }
        public void Deactivate() { IsActive = false; }
    }
}
