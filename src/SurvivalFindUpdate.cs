/*
 * Update-check panel. Showing it downloads the server config into SurvivalDownload's
 * ServerSurvivalConfig, retrying a few times. It then reports a failure, no new files, or the
 * number of files not yet downloaded. Both buttons stay disabled while the check runs; Download
 * hands the pending list to SurvivalDownload and hides this panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System;
using DataGame;
using Coliseo.Personajes.Control;

public class SurvivalFindUpdate : TransitionUI
{
    public SurvivalDownload survivalDownload;
    public Button b_cancelar;
    public Button b_actualizar;
    /// <summary>
    /// isConfigDownload ends the retry loop, hasError reflects only the latest attempt, and
    /// isFinding drives the dot animation.
    /// </summary>
    public bool isConfigDownload;
    public bool hasError;
    public bool isFinding;

    [Header("Text")]
    public Text text;
    public Text t_points;

    /// <summary>
    /// Timeout in whole seconds for each config request.
    /// </summary>
    public int timeOut = 2;
    public float delayRepeat = 1f;
    public float reintentos = 3;

    public string finding = "Buscando desafíos";
    public string failure = "Error de conexión";
    public string update = "Desafíos disponibles";
    public string noUpdate = "No hay nuevos desafíos";
    public override void OnShow(){
        base.OnShow();
        FindUpgrade();
    }
    public void FindUpgrade(){
        text.text = finding;
        isConfigDownload = false;
        hasError = false;
        isFinding = true;
        t_points.gameObject.SetActive(true);
        b_cancelar.interactable = false;
        b_actualizar.interactable = false;
        StartCoroutine(_findUpgrade());
    }
    private void LateUpdate() {
        if(isFinding){
            t_points.text = Points();
        }
    }

    string Points(){
        // Cycles through 0 to 3 dots, one step per second; for example, at 6.5 s there are 2 dots.
        var count = (int)(Time.time % 4);
        string result = string.Empty;
        for (int i = 0; i < count; i++)
        {
            result += ".";
        }
        return result;
    }

    public void Download(){
        survivalDownload.Download(GetMapsForDownload());
        Hide();
    }

    public void Cancel(){
        Hide();
    }

    public IEnumerator _findUpgrade(){
        // With reintentos at 3 there are at most 3 attempts, and each failure is followed by
        // delayRepeat seconds of waiting.
        float intentos = reintentos;
        while (!isConfigDownload && intentos > 0) 
        {
            yield return DownloadConfig(survivalDownload.serverSurvivalConfig);
            if(!isConfigDownload){
                yield return new WaitForSeconds(delayRepeat);
                intentos--;
                Debug.Log("Reintentar");
            }
        }
        isFinding = false;
        t_points.gameObject.SetActive(false);
        // hasError is checked first; after a final failed attempt it is true and isConfigDownload
        // is false.
        if(hasError){
            text.text = failure;
        } else if(isConfigDownload){
            var files = GetMapsForDownload();
            if(files.Count > 0){
                text.text = update + " <color=#40FF15>[" + files.Count + "]</color>";
                b_actualizar.interactable = true;
            } else{
                text.text = noUpdate;
                b_actualizar.interactable = false;
            }            
        }
        b_cancelar.interactable = true;
    }

    public IEnumerator DownloadConfig(ServerSurvivalConfig survivalConfig)
    {
        hasError = false;
        using (UnityWebRequest request = UnityWebRequest.Get(SurvivalDownload.url + SurvivalDownload.nameConfig))
        {
            request.timeout = timeOut;
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log("Error: " + request.error);
                hasError = true;
            }
            else
            {
                // FromJsonOverwrite fills the existing object, so SurvivalDownload sees the new
                // directories through the reference it already holds.
                JsonUtility.FromJsonOverwrite(Encoding.UTF8.GetString(request.downloadHandler.data), survivalConfig);
                isConfigDownload = true;
            }
        }
    }

    /// <summary>
    /// Lists the files in the matching directory that are not yet recorded as downloaded. The list
    /// is empty when no directory matches the version.
    /// </summary>
    List<string> GetMapsForDownload(){
        var result = new List<string>();
        var directory = survivalDownload.serverSurvivalConfig.GetDirectories();
        if(directory == null || directory.files == null) return result;
        for (int i = 0; i < directory.files.Length; i++)
        {
            if(!DataGame.DataStore2.ListSurvivalDownloadedDB.files.Contains(directory.files[i])){
                result.Add(directory.files[i]);
            }
        }
        return result;
    }
}
