/*
 * Base for a UI panel bound to one hero's NetObserver; selecting it routes the panel to the shared
 * targets controller, while binding, highlighting and death handling are left to subclasses.
 */
using UnityEngine;

public abstract class PanelGame_Target : MonoBehaviour {

    
    public PanelGame_TargetsController targets_controller;
    public NetObserver hero;
    [HideInInspector]
    public bool targetEnable;

    public void SelectTarget()
    {
        targets_controller.TargetSelect(this);
    }

    public abstract void EnableTarget(bool enable);

    public abstract void InitDisable();
    public abstract void SetHero(NetObserver hero);

    public abstract void TargetDead();
    public abstract void QuitSelect();
    public abstract void Select(bool ally);
}
