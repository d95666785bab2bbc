/*
 * Hides the first dialog and its character in Awake. Start then runs as a coroutine, waits delay
 * seconds and shows both, so the dialog appears after a fixed pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiagloController : MonoBehaviour
{
    public ElementDialog firstDialog;
    public GameObject personaje;

    public float delay;


    void Awake()
    {
        firstDialog.gameObject.SetActive(false);
        personaje.SetActive(false);
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(delay);
        firstDialog.gameObject.SetActive(true);
        personaje.SetActive(true);
    }
}
