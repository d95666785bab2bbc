/*
 * One skill slot button. SetDataBase binds it to the local hero's skill for its slot. A touch, or
 * the configured virtual button when keyboard input is on, asks the hero to cast that skill. Each
 * frame the button shows the slot's cooldown and blocks casting while it is positive, and a
 * successful cast also locks the button for half a second.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
public class SkillButton : AgentTouch
{
    public SkillController skill_controller;
    public UnityEngine.UI.Image img_skill;
    public UnityEngine.UI.Text text_coldown;
    private bool in_action;
    private bool in_coldawn;
    private int id_buton = -1;
    public Color color_skill_enable;
    public Color color_skill_disable;
    public Animator anima;
    public string KeySkillButton;
    public void SetDataBase(NetObserver h, int id_buton)
    {
        this.id_buton = id_buton;

        int id_skill = h.idSkillButton[id_buton];

        // A slot id of -1 means no skill is assigned, so the button is hidden and no icon is set.
        if (id_skill == -1)
        { EnableSkill(false); return; }
        else
        {
            EnableSkill(true);
        }
        img_skill.sprite = h.Hero()._skill.skills.Skill(id_skill).skillIcon;
    }
    /// <summary>
    /// Passing true activates the button's object and false deactivates it.
    /// </summary>
    public void EnableSkill(bool disable)
    {
        gameObject.SetActive(disable);
    }
    public override void Began()
    {
        base.Began();
        Accion();
    }
    private void Accion()
    {
        if (!in_action && !in_coldawn)
        {
            // ApplySkill reports whether the cast went through; only then is the half-second lock
            // set, and InvokeCancelAccion clears it.
            if (skill_controller.observer_local.Hero()._action.ApplySkill(id_buton))
            {
                in_action = true; Invoke("InvokeCancelAccion", 0.5f);
                AccionSuccessful();
            }
            else
            {
                AccionWrong();
            }
        }
        else
        {
            AccionWrong();
        }
    }

    public void AnimEnable()
    {
        anima.GetComponent<CanvasGroup>().alpha = 0;
        anima.Play("enable", 0, 0);
    }
    public void AccionSuccessful()
    {
        anima.Play("successful", 0, 0);
    }
    public void AccionWrong()
    {
        anima.Play("wrong", 0, 0);
    }

    private void InvokeCancelAccion()
    { in_action = false; }

    void Update()
    {
        if (skill_controller.observer_local)
        {
            short coldow = skill_controller.observer_local.Hero().getColdown(id_buton);
            // While the cooldown is positive it shows as a whole number on the button; keyboard
            // casting is checked only when it is not.
            if (coldow > 0)
            {
                img_skill.color = color_skill_disable;
                text_coldown.gameObject.SetActive(true);
                text_coldown.text = coldow + string.Empty;
                in_coldawn = true;
            }
            else
            {
                in_coldawn = false;
                text_coldown.gameObject.SetActive(false);
                img_skill.color = color_skill_enable;

                if (!skill_controller.cameraState.HasKeyboardInput) return;
                if (GameEvent.IsEndGame) return;
                if (!GameEvent.IsInitGame) return;
                if (skill_controller.observer_local.Hero() && !skill_controller.observer_local.IsDead() && CrossPlatformInputManager.GetButtonDown(KeySkillButton)) Accion();
            }
        }
    }
}
