// Stand-in for the Simple File Browser asset (namespace SimpleFileBrowser; IListViewAdapter and
// OnItemClickedHandler stay in src/SimpleFileBrowser/ListViewAdapter.cs): FileBrowser's load and
// save dialogs and the ListItem type. Headless, a dialog asks the host for the path through
// FileBrowser.requestPath; without an answer it is cancelled.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SimpleFileBrowser
{
    public static class FileBrowser
    {
        public delegate void OnSuccess(string path);
        public delegate void OnCancel();

        /// <summary>Set by the host: asked (title, isSaveDialog) when a dialog opens, it answers the
        /// chosen path, or null to cancel. A relative path is taken inside the dialog's initial
        /// folder. While it is null every dialog is cancelled.</summary>
        public static Func<string, bool, string> requestPath;

        static string[] filters = new string[0];
        static bool showAllFiles = true;

        /// <summary>Whether the last dialog ended with a path.</summary>
        public static bool Success { get; private set; }

        /// <summary>The path the last dialog chose (null if cancelled).</summary>
        public static string Result { get; private set; }

        /// <summary>The extensions (".surv") a load dialog accepts; with showAllFilesFilter any file
        /// is accepted as well.</summary>
        public static void SetFilters(bool showAllFilesFilter, params string[] filters)
        {
            showAllFiles = showAllFilesFilter;
            FileBrowser.filters = (filters ?? new string[0]).Where(f => !string.IsNullOrEmpty(f)).ToArray();
        }

        /// <summary>Shows a load dialog and waits for it to close; then Success and Result tell the
        /// outcome. The path must name an existing file (a folder in folderMode) that passes the
        /// filters.</summary>
        public static IEnumerator WaitForLoadDialog(bool folderMode = false, string initialPath = null, string title = "Load", string loadButtonText = "Select")
        {
            Ask(title, false, folderMode, initialPath);
            yield break;
        }

        /// <summary>Shows a save dialog: onSuccess gets the chosen path, or onCancel is called.
        /// True, as the dialog was shown.</summary>
        public static bool ShowSaveDialog(OnSuccess onSuccess, OnCancel onCancel, bool folderMode = false, string initialPath = null, string title = "Save", string saveButtonText = "Save")
        {
            Ask(title, true, folderMode, initialPath);
            if (Success)
            {
                if (onSuccess != null)
                    onSuccess(Result);
            }
            else if (onCancel != null)
            {
                onCancel();
            }
            return true;
        }

        static void Ask(string title, bool save, bool folderMode, string initialPath)
        {
            Success = false;
            Result = null;
            string answer = requestPath == null ? null : requestPath(title, save);
            if (string.IsNullOrEmpty(answer))
                return;
            if (!Path.IsPathRooted(answer) && !string.IsNullOrEmpty(initialPath))
                answer = Path.Combine(initialPath, answer);
            answer = Path.GetFullPath(answer);
            if (!save && !Acceptable(answer, folderMode))
            {
                Debug.LogWarning("FileBrowser: " + answer + " can't be loaded; the dialog is cancelled.");
                return;
            }
            Success = true;
            Result = answer;
        }

        static bool Acceptable(string path, bool folderMode)
        {
            if (folderMode)
                return Directory.Exists(path);
            if (!File.Exists(path))
                return false;
            return showAllFiles || filters.Length == 0 || filters.Any(f => path.EndsWith(f, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>An entry of the dialog's list view (the type IListViewAdapter builds); the dialog
    /// here has no list to show.</summary>
    public class ListItem : MonoBehaviour
    {
    }
}
