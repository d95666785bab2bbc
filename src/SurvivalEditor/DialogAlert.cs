/*
 * Modal with a title, a message and one or two buttons; passing no "no" label hides the second
 * button. The callback given to Show is stored, then called with true from Yes or false from No.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SurvivalEditor {
    public class DialogAlert : MonoBehaviour {
        public Text t_title;
        public TextMeshProUGUI t_message;
        public Button b_yes;
        public Text t_yes;

        public Button b_no;
        public Text t_no;

        public Action<bool> action;

        /// <summary>
        /// Hides the dialog without touching the stored callback.
        /// </summary>
        public void Init() {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Any earlier callback is replaced without being called.
        /// </summary>
        public void Show(string title, string message, string yes, Action<bool> action = null) {
            this.action = action;
            _show(title, message, yes);
        }

        public void Show(string title, string message, string yes, string no, Action<bool> action = null) {
            this.action = action;
            _show(title, message, yes, no);
        }

        private void _show(string title, string message, string yes, string no = null) {
            t_title.text = title;
            t_message.text = message;

            b_yes.gameObject.SetActive(true);
            t_yes.text = yes;

            if (no != null) {
                b_no.gameObject.SetActive(true);
                t_no.text = no;
            } else {
                b_no.gameObject.SetActive(false);
            }

            gameObject.SetActive(true);
        }

        public void Yes() {
            gameObject.SetActive(false);

            if(action != null) {
                // The callback is cleared before it runs, so it fires at most once, and a Show
                // called from inside it keeps its new callback.
                Action<bool> a = this.action;
                this.action = null;
                a(true);
            }
        }

        public void No() {
            gameObject.SetActive(false);

            if(action != null) {
                Action<bool> a = this.action;
                this.action = null;
                a(false);
            }
        }
    }
}
