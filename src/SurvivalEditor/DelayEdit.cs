/*
 * Dialog that sets delaySpawn on several ElementLocation instances at once. Mostrar fills the
 * field and shows it, Ok writes the value to all of them, and Hide runs the onHide callback.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SurvivalEditor {
    public class DelayEdit : MonoBehaviour {
        public TMP_InputField inputDelay;
        public Button button;
        private Action onHide;
        public List<ElementLocation> list;

        public void Mostrar(List<ElementLocation> list, Action onHide) {
            this.list = list;
            this.onHide = onHide;

            bool same = true;
            // Needs at least one element; values within 0.001 of the first count as equal,
            // otherwise "-" is shown.
            float cant = list[0].instance.delaySpawn;
            for(int i = 1; i < list.Count; i++) {
                if(Math.Abs(cant - list[i].instance.delaySpawn) > 0.001f) {
                    same = false;
                }
            }

            inputDelay.text = (same) ? cant.ToString() : "-";
            gameObject.SetActive(true);
        }

        public void Hide() {
            gameObject.SetActive(false);
            this.onHide();
        }

        private void LateUpdate() {
            float res = 0f;

            if(float.TryParse(inputDelay.text, out res)) {
                button.interactable = true;
            } else {
                button.interactable = false;
            }
        }

        public void Ok() {
            // Clamped to 0..999, so "1500" becomes 999; LateUpdate keeps the button usable only
            // while the text parses.
            float res = Mathf.Clamp(float.Parse(inputDelay.text), 0, 999);

            for(int i = 0; i < list.Count; i++) {
                list[i].instance.delaySpawn = res;
            }

            Hide();
        }
    }
}
