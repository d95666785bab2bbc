// Survival editor: file dialog that names a new map file in the survival folder.
using System;
using System.IO;
using SimpleFileBrowser;
using Survival;
using UnityEngine;

namespace SurvivalEditor {
    public class BrowserNewMapSurvival : MonoBehaviour {
        /// <summary>
        /// The chosen path gets the map extension, so the survival list finds the file.
        /// </summary>
        public void NewSurvival(string title, Action<string> onPath, Action onCancel) {
            FileBrowser.ShowSaveDialog(
                (string path) => onPath(Path.ChangeExtension(path, SurvivalIO.fileExt)),
                () => onCancel(),
                false, SurvivalIO.PathSurvival(""), title, "Crear");
        }
    }
}
