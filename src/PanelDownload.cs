/*
 * Downloads panel. When shown, it fetches a JSON config with SurvivalDownload.url plus nameConfig
 * and retries a limited number of times. On success it overwrites serverSurvivalConfig and clones
 * one ButtonDownload per link entry. Each button shows a link's platform, site, size and version,
 * and opens the link when clicked. Hiding the panel stops the search and returns the main state to
 * RuletaSelect.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class ButtonDownload : MonoBehaviour
{
    public Text namePlatform;
    public Text nameSite;
    public Text size;
    public Text version;
    public string link;

    /// <summary>
    /// Fills a cloned button from one config entry and activates it, since the template it comes
    /// from is kept inactive.
    /// </summary>
    public void Init(AppLinkDownloadConfig c)
    {
        namePlatform.text = c.namePlatform;
        nameSite.text = c.nameSite;
        // Size is shown in brackets with an MB suffix, so 45 becomes "[45 MB]".
        size.text = "[" + c.size + " MB]";
        version.text = c.version;
        link = c.link;
        gameObject.SetActive(true);
    }
    public void Click()
    {
        Application.OpenURL(link);
    }
}
public class PanelDownload : TransitionUI
{
    public Text text;
    public Text topicTable;
    public ButtonDownload b_prefab;

    /// <summary>
    /// timeOut is the request timeout in seconds. reintentos counts total attempts, and delayRepeat
    /// is the pause after each failed one.
    /// </summary>
    public int timeOut = 2;
    public bool hasError;
    public bool isConfigDownload;
    public float reintentos = 3;
    public float delayRepeat = 1;

    public string failure = "Error de conexión";
    public string finding = "Buscando descargas disponibles...";
    public string hasDownload = "¡Descargas disponibles de Coliseum!";
    public string noHasDownload = "No hay descargas disponibles de Coliseum";

    public ServerSurvivalConfig serverSurvivalConfig;
    #region GUI
    public override void OnShow()
    {
        base.OnShow();
        // Once the config has downloaded, reopening the panel keeps the earlier message and
        // buttons and does not fetch again.
        if (!isConfigDownload)
        {
            text.text = finding;
            isConfigDownload = false;
            hasError = false;
            b_prefab.gameObject.SetActive(false);
            topicTable.gameObject.SetActive(false);
            StartCoroutine(_findLinks());
        }
    }
    #endregion
    #region Download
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
                // Overwrites the fields of the passed config in place. A failed request leaves the
                // config unchanged and sets hasError.
                JsonUtility.FromJsonOverwrite(request.downloadHandler.text, survivalConfig);
                isConfigDownload = true;
            }
        }
    }
    public IEnumerator _findLinks()
    {
        var intentos = reintentos;
        // With reintentos 3, attempts run while the counter is 3, 2 and 1. After three failures it
        // reaches 0 and the loop ends with hasError set.
        while (!isConfigDownload && intentos > 0)
        {
            yield return DownloadConfig(serverSurvivalConfig);
            if (!isConfigDownload)
            {
                yield return new WaitForSeconds(delayRepeat);
                intentos--;
                Debug.Log("Reintentar");
            }
        }
        // hasError reflects only the last attempt, because DownloadConfig clears it at the start.
        // A later success after failures still shows the list.
        if (hasError)
        {
            text.text = failure;
        }
        else if (isConfigDownload)
        {
            if (serverSurvivalConfig.linksDownload.Length > 0)
            {
                topicTable.gameObject.SetActive(true);
                CreateDownload();
                text.text = hasDownload;
            }
            else
            {
                text.text = noHasDownload;
            }
        }
    }
    public void CreateDownload()
    {
        foreach (var l in serverSurvivalConfig.linksDownload)
        {
            // Clones are placed under the template's parent, so they line up alongside it.
            var o = Instantiate(b_prefab,b_prefab.transform.parent);
            o.Init(l);
        }
    }
    #endregion
    public override void OnHide()
    {
        base.OnHide();
        ControllerPrincipal.state = PrincipalState.RuletaSelect;
        // Stops a search in progress. isConfigDownload is still false, so the next OnShow searches
        // again.
        StopAllCoroutines();
    }
}
