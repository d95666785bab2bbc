/*
 * Warning panel that keeps a callback while shown. Aceptar runs the callback once, clears it and
 * hides the panel. Showing sets the main state to AdvertenciaSurvival, and hiding sets it back to
 * RuletaSelect.
 */
using UnityEngine;

public class AdvertenciaSurvival : TransitionUI
{
    public System.Action onAcept;
    public void ShowAdvertencia(System.Action onAcept)
    {
        this.onAcept = onAcept;
        Show();
    }
    public void Aceptar()
    {
        if (onAcept != null)
            onAcept();

        onAcept = null;
        Hide();
    }
    public override void OnShow()
    {
        ControllerPrincipal.state = PrincipalState.AdvertenciaSurvival;
        base.OnShow();
    }
    public override void OnHide()
    {
        base.OnHide();
        ControllerPrincipal.state = PrincipalState.RuletaSelect;
    }
}
