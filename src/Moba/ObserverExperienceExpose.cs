/*
 * Experience a unit grants to enemy heroes when it dies.
 */
using UnityEngine;

namespace Moba
{
    public class ObserverExperienceExpose : MonoBehaviour
    {
        public int experienceExpose;
    }
}
