/*
 * Exit confirmation panel. Showing and hiding it move the main state between Exit and
 * RuletaSelect, which is how ControllerPrincipal's Escape key knows whether to open or close it.
 * Exit quits the application.
 */
using UnityEngine;

public class PanelExit : TransitionUI
{
    public override void OnShow()
    {
        ControllerPrincipal.state = PrincipalState.Exit;
        base.OnShow();
    }
    public override void OnHide()
    {
        ControllerPrincipal.state = PrincipalState.RuletaSelect;
        base.OnHide();
    }
    public void Exit()
    {
        Application.Quit();
    }
}
