/*
 * HeroAnimator turns hero events into Animator parameter writes and triggers. Attack and spell
 * calls set the id integer before firing the trigger, so the transition sees the new id.
 */
using UnityEngine;

public class HeroAnimator : MonoBehaviour
{
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("heroAnimator")]
    public Animator anim;

    public void ApplyRunning(bool running)
    {
        anim.SetBool("Running", running);
    }

    public void ApplyAnimationAttack(short idAttack){
        anim.SetInteger("AttackId", idAttack);
        anim.SetTrigger("Attack");
    }

    public void ApplyAnimationSpell(short idSpell){
        anim.SetInteger("SkillID", idSpell);
        anim.SetTrigger("LaunchSkill");
    }

    public void ApplyAnimationStunned()
    {
        // The Stuned bool stays set after the trigger until QuitAnimationStunned clears it.
        anim.SetBool("Stuned", true);
        anim.SetTrigger("Stun");
    }
    public void QuitAnimationStunned()
    {
        anim.SetBool("Stuned", false);
    }

    public void ApplyAnimationDead()
    {
        anim.Play("Dead");
        anim.SetTrigger("Dead");
    }

    public void ApplyEnrageStateAnimation()
    {
        anim.SetTrigger("Rage");
        anim.SetBool("Enrage", true);
    }
}
