/*
 * Shows a connecting overlay with a back button, and hides both when the network manager reports a
 * client connect or disconnect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_Conectando : MonoBehaviour
{
    public GameObject conectando;
    public GameObject b_back;
    void Start()
    {
        StartCoroutine(RegisterDelegate());
        conectando.SetActive(false);
    }

    /// <summary>
    /// ActionNetManager.instance may not exist yet when Start runs, so this checks once per frame
    /// before subscribing.
    /// </summary>
    public IEnumerator RegisterDelegate()
    {
        while (!ActionNetManager.instance)
        {
            yield return null;
        }
        ActionNetManager.instance.onClientDisconect += Ocultar;
        ActionNetManager.instance.onClientConnect += Ocultar;
    }

    public void Mostrar()
    {
        conectando.SetActive(true);
        b_back.SetActive(true);
    }

    public void Ocultar()
    {
        conectando.SetActive(false);
        b_back.SetActive(false);
    }


    void OnDestroy()
    {
        if (ActionNetManager.instance)
        {
            ActionNetManager.instance.onClientDisconect -= Ocultar;
            ActionNetManager.instance.onClientConnect -= Ocultar;
        }
    }

    /// <summary>
    /// Stops the client and then raises onClientDisconect itself, so this panel and every other
    /// listener react as they would to a real disconnect.
    /// </summary>
    public void Cancelar()
    {
        ActionNetManager.instance.StopClient();
        if (ActionNetManager.instance.onClientDisconect != null)
            ActionNetManager.instance.onClientDisconect();
    }
}
