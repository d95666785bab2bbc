/*
 * Full-screen transition. Show turns on the dark background, stores an action and plays the show
 * animation. ejecute_action then waits wait_bifore_action seconds, runs the action, waits
 * wait_after_action seconds and plays the hide animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Transicion_Panel : MonoBehaviour
{
    public GameObject fondo_oscuro;

    Action accion;
    public Animator anima;
    float wait_bifore_action;
    float wait_after_action;
    public void Show(Action accion, float wait_bifore_action, float wait_after_action, bool fast_start = false)
    {
        this.wait_bifore_action = wait_bifore_action;
        Show(accion, wait_after_action, fast_start);
    }
    /// <summary>
    /// This overload leaves wait_bifore_action at whatever an earlier four-argument call set, or 0
    /// if there was none.
    /// </summary>
    public void Show(Action accion, float wait_after_action = 0, bool fast_start = false)
    {
        this.accion = accion;
        this.wait_after_action = wait_after_action;
        fondo_oscuro.SetActive(true);
        if (fast_start)
        {
            anima.Play("anime_show_fast", 0, 0);
        }
        else
        {
            anima.Play("anime_show", 0, 0);
        }
    }

    public void ejecute_action()
    {
        StartCoroutine(WaitBefore());
    }

    IEnumerator WaitBefore()
    {
        yield return new WaitForSeconds(wait_bifore_action);
        if (accion != null)
        {
            accion();
        }
        StartCoroutine(WaitAfter());
    }

    IEnumerator WaitAfter()
    {
        yield return new WaitForSeconds(wait_after_action);
        // Rebind returns the animator to its default state before the hide animation plays.
        anima.Rebind();
        anima.Play("anime_hide");
    }
    void hide()
    {
        fondo_oscuro.SetActive(false);
    }
}
