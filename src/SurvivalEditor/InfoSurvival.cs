/*
 * Shows or hides its own GameObject; Init starts it hidden.
 */
using UnityEngine;

namespace SurvivalEditor {
    public class InfoSurvival : MonoBehaviour {
        public void Init() {
            ShowInfo(false);
        }

        public void ShowInfo(bool show) {
            gameObject.SetActive(show);
        }
    }
}
