/*
 * Keeps this object as the last child of its parent, checked every frame.
 */
using UnityEngine;

namespace SurvivalEditor {
    public class ButtonAdd : MonoBehaviour {
        private void LateUpdate() {
            if(transform.GetSiblingIndex() != transform.parent.childCount - 1) {
                transform.SetAsLastSibling();
            }
        }
    }
}
