// Survival editor: file dialog that picks an existing map file to open.
using System;
using System.Collections;
using SimpleFileBrowser;
using UnityEngine;

namespace SurvivalEditor {
    public class BrowserLoadMapSurvival : MonoBehaviour {
        private string folder;

        /// <summary>
        /// The dialog opens in folder and lists only files with the extension ext.
        /// </summary>
        public void Init(string folder, string ext) {
            this.folder = folder;
            FileBrowser.SetFilters(false, "." + ext);
        }

        /// <summary>
        /// Waits for the dialog, then hands the chosen path to onPath, or calls onCancel.
        /// </summary>
        public IEnumerator LoadSurvival(string title, Action<string> onPath, Action onCancel) {
            yield return FileBrowser.WaitForLoadDialog(false, folder, title, "Abrir");
            if (FileBrowser.Success) {
                onPath(FileBrowser.Result);
            } else {
                onCancel();
            }
        }
    }
}
