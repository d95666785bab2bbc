/*
 * Triggers the local hero's basic attack from a touch on this button or, with keyboard input
 * active, from the configured virtual button, and plays the button's success animation after each
 * attack request.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
public class AttackButton : AgentTouch
{
    public SkillController skill_controller;
    public UnityEngine.UI.Image img_skill;
    public Animator anima;
    public string KeySkillButton;
    public override void Began()
    {
        base.Began();
        Accion();
    }
    private void Accion()
    {
        if (skill_controller.observer_local && skill_controller.observer_local.Hero())
        {
            skill_controller.observer_local.Hero()._action.ApplyAttack();
            anima.Play("successful", 0, 0);
        }
    }

    void Update()
    {
        if (!skill_controller.cameraState.HasKeyboardInput) return;
        if (GameEvent.IsEndGame) return;
        if (!GameEvent.IsInitGame) return;
        if (!skill_controller.observer_local) return;
        // The keyboard path runs only during a started, unfinished match and only while the local
        // hero exists and is alive.
        if (skill_controller.observer_local.Hero() && !skill_controller.observer_local.IsDead() && CrossPlatformInputManager.GetButtonDown(KeySkillButton)) Accion();
    }
}
