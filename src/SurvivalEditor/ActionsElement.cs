/*
 * Empty component: it declares no fields and no methods.
 */
using UnityEngine;

namespace SurvivalEditor {
    public class ActionsElement : MonoBehaviour {
    }
}
