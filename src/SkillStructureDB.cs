/*
 * Stores skills grouped by upgrade tier and resolves one skill from a combined id. In the editor,
 * UpdateState labels each tier with its first skill's name and the indices it holds. SkillSetting
 * carries the per-skill values: type, damage, buffs, regeneration, immunity, status effects and
 * costs.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SkillDB : MonoBehaviour
{
    public int t_skill;

    [SerializeField]
    private SkillByUrgrade[] skills;

    /// <summary>
    /// The last digit selects the tier and the rest selects the skill within it, so id 23 gives
    /// skill 2 of tier 3. Only tiers 0 to 9 can be addressed, and an out-of-range index throws.
    /// </summary>
    public SkillSetting Skill(int id_skill)
    {
        int id = id_skill / 10;
        int up_grade = id_skill % 10;
        return skills[up_grade].skill[id];
    }

    public void UpdateState()
    {
        for (int i = 0; i < skills.Length; i++)
        {
            string skills_up_grade_index = string.Empty;

            for (int j = 0; j < skills[i].skill.Length; j++)
            {
                // Example: three skills in a tier, the first named "Fire", give "Fire [0,1,2]"; a
                // single skill gives "Fire [0]"; an empty tier gives an empty label.
                skills_up_grade_index += (j == 0 ? skills[i].skill[j].skillName + " [" : string.Empty) + j  + (j < skills[i].skill.Length - 1 ? "," : "]");
            }

            skills[i].name = skills_up_grade_index;

        }
    }
}

/// <summary>
/// One upgrade tier; its name is overwritten by SkillDB.UpdateState.
/// </summary>
[System.Serializable]
public class SkillByUrgrade
{
    public string name;
    public SkillSetting[] skill;
}


[System.Serializable]
public class SkillSetting
{
    [Tooltip("Type of skill:" +
        "0=Normal skill like fire ball," +
        "1=Skill like Wirlwind," +
        "2=skill like amotehk rotten ground," +
        "3=self skill like a heal, " +
        "4=like Charge skills,"+
        "5= Reset coldow, " +
        "6 like 0 but displace the target," +
        "7=This no use animator")]
    public int skillType;
    [Tooltip("This is for spell that are instantiate in target position, this is the distance for that skill")]
    public float distanceToMakeEffectIntarget;
    public GameObject skillPrefab;
    public Sprite skillIcon;

    [Tooltip("If this true the skill heal")]
    public bool skillIsHeal;
    [Tooltip("If this true the skill only affect allied")]
    public bool skillOnlyAllied;
    [Tooltip("If this true the skill add this mod attack to the target attack power")]
    public bool skillPowerUP;

    [Header("Skill damage var")]
    [Tooltip("This is your atk in %")]
    public float skillPhyAtk;
    public float skillMagAtk;

    [Header("Power up vars")]
    public float powerUpTime;
    public float skillPhyDef;
    public float skillMagDef;

    [Header("Regen vars")]
    public float hitPointRegen;
    public float hitPointRegenTic;
    public float EnergyRegen;
    public float EnergyRegenTicTime;

    [Header("Inmune")]
    public bool inmunePhy;
    public bool inmuneMag;

    [Header("Alterate status")]
    public float stunTime;
    [Tooltip("Modify the movement speed var for the target,-10 is the max movement reduction and 10 is the Normal movement value.")]
    [Range(-10, 20)]
    public float movementVariation;
    [Tooltip("Time in second to modify movement.")]
    public float movementVariationTime;
    [Tooltip("Displace start time.")]
    public float displaceStartTime;
    [Tooltip("Displace Power.")]
    public float displaceVariation;
    [Tooltip("Displace time.")]
    public float displaceTime;
    public bool poison;
    public float poisonTimePerTic;

    [Header("Skill description")]
    public string skillName = string.Empty;
    [TextArea(0, 6)]
    public string description = string.Empty;
    [Tooltip("Skill energy cost.")]
    public int energyCost = 10;
    [Range(1, 500),Tooltip("Skill coldown.")]
    public int coldown = 10;
    [Tooltip("Time to launch the skill.")]
    public float castTime = 0.5f;
    [Tooltip("Time to move, start when launched the skill.")]
    public float timeToMove = 1f;

    public bool forward = true;

    public float poisonTicNumber = 1f;
}
