/*
 * Base for gameplay panels that show and hide by restarting animator states on layer 0 from the
 * beginning; clearing habilitado blocks Show but not Hide.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class UI_GamePlay : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Animator anima;

    protected bool habilitado = true;

    public virtual void Hide()
    {
        anima.Play("_ocultar", 0, 0);
    }

    public virtual void Show()
    {
        if (habilitado)
            anima.Play("_mostrar", 0, 0);
    }

}
