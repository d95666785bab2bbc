/*
 * Drives the skill buttons for the local player. When HeroContend reports that player active,
 * unassigned skill ids are filled in and the buttons are built. All buttons are then disabled, and
 * each unlocks once the player's level reaches its threshold in skillsLevel. LevelUp stays
 * subscribed to the player's level-up event, so later levels unlock further buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Moba
{
    public class MobaPlayerSkills : MonoBehaviour
    {
        public SkillController skillController;
        /// <summary>
        /// Unlock level per button index, read in ascending order. Its length must not exceed the
        /// number of entries in skillController.b_skill.
        /// </summary>
        public int[] skillsLevel;

        private void Start ()
        {
            GameEvent.AddEventInitGame (InitGame);
        }

        private void InitGame ()
        {
            StartCoroutine (HeroContend.LocalObserverPlayerActive ((localPlayer) =>
            {
                if (localPlayer.isLocalPlayer)
                {
                    localPlayer.idSkillButton = FillSkills (localPlayer);
                }
                skillController.BuildSkills (localPlayer);

                StartCoroutine (ApplySkills (localPlayer));
            }));
        }

        public IEnumerator ApplySkills (NetObserverPlayer localPlayer)
        {
            // Waits one frame after BuildSkills before touching the buttons.
            yield return null;

            foreach (SkillButton sk in skillController.b_skill)
            {
                sk.EnableSkill (false);
            }

            localPlayer.eventLevelUp += LevelUp;

            LevelUp (localPlayer.level);
        }

        public void LevelUp (int level)
        {
            for (int i = 0; i < skillsLevel.Length; i++)
            {
                // Stops at the first threshold above the level. With {1,3,6} at level 4, buttons 0
                // and 1 unlock and button 2 is never checked.
                if (skillsLevel[i] <= level)
                {
                    if (!skillController.b_skill[i].gameObject.activeSelf)
                    {
                        skillController.b_skill[i].EnableSkill (true);
                        skillController.b_skill[i].AnimEnable ();
                    }
                }
                else
                {
                    break;
                }
            }
        }

        private int[] FillSkills (NetObserverPlayer localPlayer)
        {
            int[] idSkill = localPlayer.idSkillButton;

            // Any array that does not hold exactly three ids is replaced by {1,2,3}.
            if (idSkill.Length != 3)
            {
                int[] arr = new int[] { 1, 2, 3 };
                return arr;
            }

            // Slots are filled in order in a working copy, so each choice sees the earlier ones:
            // {-1,0,-1} becomes {1,0,2}.
            List<int> skills = new List<int> (idSkill);
            if (idSkill[0] == -1)
            {
                skills[0] = GetSkillFree (skills);
            }
            if (idSkill[1] == -1)
            {
                skills[1] = GetSkillFree (skills);
            }
            if (idSkill[2] == -1)
            {
                skills[2] = GetSkillFree (skills);
            }

            return skills.ToArray ();
        }

        /// <summary>
        /// Returns the lowest of 0, 1 and 2 not already used, or 3 when all three are taken.
        /// </summary>
        private int GetSkillFree (List<int> skills)
        {
            if (!skills.Contains (0)) return 0;
            if (!skills.Contains (1)) return 1;
            if (!skills.Contains (2)) return 2;
            return 3;
        }
    }
}
