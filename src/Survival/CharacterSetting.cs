// Survival map data: one character of the map (hero, weapon, team and stats) that waves spawn.
using System;

/// <summary>
/// Global, as the editor panels use it without importing Survival.
/// </summary>
[Serializable]
public class CharacterSetting
{
    public int idCharacter;
    public short idHero;
    public string nameCharacter;
    public int weaponEquip;
    public short characterTeam;

    public int maxHitPoint;
    public int maxEnergyPoint;
    public float runSpeed;
    public short hitPoint;
    public short energyPoint;
    public float phyAtk;
    public float magAtk;
    public float phyDef;
    public float magDef;
    public float phyReduction;
    public float magReduction;

    public object Clone()
    {
        return MemberwiseClone();
    }

    /// <summary>
    /// Writes every field of this setting into target.
    /// </summary>
    public void Copy(CharacterSetting target)
    {
        foreach (var field in GetType().GetFields())
        {
            field.SetValue(target, field.GetValue(this));
        }
    }

    /// <summary>
    /// A new character of the hero, with the next free id of the config.
    /// </summary>
    public static CharacterSetting Generate(int idHero, string heroName, Survival.SurvivalConfig config)
    {
        return new CharacterSetting
        {
            idCharacter = config.GenerateCharacterId(),
            idHero = (short)idHero,
            nameCharacter = heroName
        };
    }

    /// <summary>
    /// The stats a spawned observer is loaded with.
    /// </summary>
    public static DataStatus Generate(CharacterSetting character)
    {
        return new DataStatus
        {
            index_hero = character.idHero,
            maxHitPoint = character.maxHitPoint,
            maxEnergyPoint = character.maxEnergyPoint,
            runSpeed = character.runSpeed,
            hitPoint = character.hitPoint,
            energyPoint = character.energyPoint,
            phyAtk = character.phyAtk,
            magAtk = character.magAtk,
            phyDef = character.phyDef,
            magDef = character.magDef,
            phyReduction = character.phyReduction,
            magReduction = character.magReduction,
            weaponEquip = (uint)character.weaponEquip,
            ring1Equip = -1,
            ring2Equip = -1,
            neckEquip = -1
        };
    }
}
