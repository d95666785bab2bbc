/*
 * Handles actions for a player-controlled hero. Each frame while activated, it ticks the
 * attack-combo timer and, for the local player who can act, turns the camera's facing into a
 * movement vector on the ground plane. ApplySkill and ApplyAttack run only when Cam_SkillAndAttack
 * passes; they then check cooldown and energy and send the command through the hero's Observer.
 */
using UnityEngine;

public class HeroActionsPlayer : HeroActions
{
    #region Attributes

    public HeroPlayer hero;
    private bool trailActive;

    #endregion

    #region Unity Methods

    public override Hero Hero()
    {
        return hero;
    }

    public override void OnActivate()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!activated)
        {
            return;
        }

        // Update reset timer to calculate again the attack
        c.timeToreset -= Time.deltaTime;

        if (hero.Observer().IsHeroActive())
        {
            //when we are dead we cant do anything
            if (hero.IsStuned() || hero.IsDead())
            {
                c.StopAll();
            }

            // if we can make actions (do for local player only)
            if (hero.Observer().isLocalPlayer && c.CanMakeAction() && c.Camera != null)
            {
                Transform t = c.Camera.transform;
                Vector3 forward = t.TransformDirection(Vector3.forward);
                // Flattening onto the ground plane keeps a tilted camera from shrinking or lifting
                // the movement vector.
                forward.y = 0;
                forward = forward.normalized;
                // Rotates forward 90 degrees about Y: forward (0,0,1) gives right (1,0,0).
                Vector3 right = new Vector3(forward.z, 0, -forward.x);
                // Horizontal input maps to camera-right and vertical input to camera-forward.
                c.inputVec = c.horizontal * right + c.vertical * forward;
            }
        }
    }

    #endregion

    #region Inputs

    #region Skills

    /// <summary>
    /// Apply the skills if the player hold it
    /// </summary>
    /// <param name="id_skill_button"></param>
    /// <returns></returns>
    public override bool ApplySkill(int id_skill_button)
    {
        if (Cam_SkillAndAttack()) // raycast in game view
        {
            if (c.skillManager.coldownSlots[id_skill_button] <= 0) // skillcoldowns
            {
                if (hero.GetEnergy() >= hero._skill.skills.Skill(c.Hero().Observer().idSkillButton[id_skill_button]).energyCost)
                {
                    hero.Observer().CallCmd_HeroSkill((short)c.Hero().Observer().idSkillButton[id_skill_button], (short)id_skill_button);
                    return true;
                }
                else // Not enough energy
                {
                    // Warns the player on screen when energy does not cover the skill's cost.
                    NoteMessageController.AddMessage("¡ ENERGÍA INSUFICIENTE !", TypeNoteMessage.advertencia, TypeDelay.rapido);
                }
            }
            else
            {
                Debug.Log("No energy to cast that skill");
            }
        }

        return false;
    }
    #endregion

    public override void ApplyAttack()
    {
        if (Cam_SkillAndAttack()) // raycast in game view
        {
            if (hero.GetEnergy() >= hero._status.normalAttackEnergyCost)
            {
                if (c.attackNumber > 3)
                {
                    c.attackNumber = 1;
                    c.timeToreset = 2;
                }

                if (c.timeToreset <= 0)
                {
                    c.attackNumber = 1;
                    c.timeToreset = 2;
                }

                hero.Observer().CallCmd_HeroAttack(c.attackNumber);

                c.timeToreset = 2;
                c.attackNumber++;
            }
            else
            {
                Debug.Log("No energy to attack");
            }
        }
    }
    #endregion

    public override void UpdateActions()
    {
    }
}
