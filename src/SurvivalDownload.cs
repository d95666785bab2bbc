/*
 * Downloads survival files from the server. ServerSurvivalConfig picks the directory whose version
 * matches SurvivalDownload.version. SurvivalDownload then fetches a list of file names one at a
 * time into SurvivalIO's folder, records each success in ListSurvivalDownloadedDB and moves a
 * progress bar. When the list runs out, it hides and reloads the Survival scene through a
 * transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using Survival;
using Coliseo.PersonajesMultiplayer.Control;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// One server directory of survival files, tied to a game version.
/// </summary>
[Serializable]
public class DirectorySurvivalConfig
{
    public string version;
    public string nameDirectory; //Ubicación archivo en el server
    public string[] files; //Archivos que se obtendrán del directorio
}

[Serializable]
public class AppLinkDownloadConfig
{
    public string namePlatform;
    public string nameSite;
    public string size;
    public string version;
    public string link;
}

[Serializable]
public class ServerSurvivalConfig{
    [SerializeField]
    private DirectorySurvivalConfig[] directories;
    public AppLinkDownloadConfig[] linksDownload;
    /// <summary>
    /// Returns null when no directory matches the current version.
    /// </summary>
    public DirectorySurvivalConfig GetDirectories(){
        return System.Array.Find(directories, d => d.version.Equals(SurvivalDownload.version));
    }
    
    /// <summary>
    /// True when no directory matches this version, or when the matching one is not the last in the
    /// array. For example, with versions 1.0, 1.1 and 1.2 and a current version of 1.1, it returns
    /// true.
    /// </summary>
    public bool NeedUpdateGame(){
        var directory = GetDirectories();
        if(directory == null) return true;
        if(directories.Length > 0 && !directory.Equals(directories[directories.Length - 1])){
            return true;
        }
        return false;
    }
}

public class SurvivalDownload : TransitionUI
{
    public static string url = "https://coliseum-server.example/coliseum_server/";
    public static string nameConfig = "config.json";
    public static string version = "1.1";

    public GameObject fill;
    public Text t_count;
    /// <summary>
    /// Total number of files in the current batch, used as the divisor in Progress; Download sets
    /// it before calling Progress.
    /// </summary>
    int count = 3;
    public ServerSurvivalConfig serverSurvivalConfig;

    private void Progress(int fileActual)
    {
        // The width is 1 minus the fraction passed in. _download passes the number of files still
        // left, so with 3 files and 1 left the bar is about 0.67 wide.
        fill.transform.localScale = new Vector3(1 - ((float)fileActual / (float)count), 1, 1);
    }

    public void Download(List<string> files)
    {
        // An empty list returns before the panel shows, so the scene reload below is reached only
        // after a non-empty batch.
        if (files.Count == 0) return;
        count = files.Count;
        Progress(0);
        Show();
        if (!Directory.Exists(Survival.SurvivalIO.folderPath))
        {
            Directory.CreateDirectory(Survival.SurvivalIO.folderPath);
        }
        StartCoroutine(_download(files));
    }

    public IEnumerator _download(List<string> files)
    {
        Progress(files.Count);
        if (files.Count == 0)
        {
            Hide();
            FindObjectOfType<Transicion_Panel>().Show(()=> {
                ActionNetManager.DestroyLobby();
                SceneManager.LoadScene("Survival");               
            }, 0.5f);
            yield break;
        }
        var directory = serverSurvivalConfig.GetDirectories(); 
        var savePath = Path.Combine(Survival.SurvivalIO.folderPath, files[0]);
        // A name that resolves outside the folder, such as one starting with ../, is skipped, and
        // the next file is tried.
        if (!IsInsideFolder(savePath, Survival.SurvivalIO.folderPath))
        {
            Debug.Log("Error al descargar el fichero:" + files[0]);
            files.RemoveAt(0);
            StartCoroutine(_download(files));
            yield break;
        }
        // The callback drops the finished name and starts a new coroutine for the rest, so files
        // download one after another whether each one succeeds or fails.
        yield return _download(url + directory.nameDirectory + "/" + files[0], savePath, success =>
        {
            if(success){
                // Only successful files are recorded, so failed ones stay in the pending list for
                // the next check.
                DataGame.DataStore2.ListSurvivalDownloadedDB.files.Add(files[0]);
                IOJson.Save(DataGame.DataStore2.ListSurvivalDownloadedDB);
            } else{
                Debug.Log("Error al descargar el fichero:" + files[0]);
            }

            files.RemoveAt(0);
            StartCoroutine(_download(files));
        });
    }

    private static bool IsInsideFolder(string path, string folder)
    {
        // Adding a trailing separator stops a sibling folder such as survival2 from matching the
        // survival prefix.
        string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.Ordinal);
    }

    public IEnumerator _download(string fileDownload, string fileSavePath, Action<bool> onEnd)
    {
        Debug.Log("Download:" + fileDownload);

        var uwr = new UnityWebRequest(fileDownload);
        uwr.method = "GET";
        var dh = new DownloadHandlerFile(fileSavePath);
        // DownloadHandlerFile writes straight to disk, and an aborted request removes its file.
        dh.removeFileOnAbort = true;
        uwr.downloadHandler = dh;
        var request = uwr.SendWebRequest();

        while (!request.isDone)
        {
            yield return null;
        }

        yield return null;

        if (uwr.isNetworkError || uwr.isHttpError)
        {
            // An HTTP error can still leave a written file, so the file is deleted before failure
            // is reported.
            if (File.Exists(fileSavePath)) File.Delete(fileSavePath);
            Debug.Log(uwr.error);
            onEnd(false);
        }
        else
        {
            onEnd(true);
        }

    }
}
