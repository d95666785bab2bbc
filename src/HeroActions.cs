/*
 * Abstract base for hero action components: subclasses supply attack, skill and per-frame logic,
 * and Cam_SkillAndAttack reports whether the active, locally controlled hero may act now.
 */
using UnityEngine;

public abstract class HeroActions : CompHero
{
    public HeroController c;

    public bool Cam_SkillAndAttack()
    {
        if (Hero().Observer().IsHeroActive() && Hero().Observer().isLocalPlayer && c.CanMakeAction() && c.displace == false)
            return true;
        else
            return false;
    }

    public abstract bool ApplySkill(int id_skill_button);

    public abstract void ApplyAttack();

    public abstract void UpdateActions();
}
