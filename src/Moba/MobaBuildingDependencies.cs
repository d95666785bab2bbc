/*
 * Base component whose onDead callback fires when a building derived from it dies.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
    public class MobaBuildingDependencies : MonoBehaviour
    {
        public Action onDead;
    }
}
