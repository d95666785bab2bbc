/*
 * Declares serializable stat containers shown in the Unity inspector: item attack and defense
 * bonuses with a name and description, and a per-hero status record whose level is held as an
 * ObscuredInt, read through Level and changed only by UrgradeLevel.
 */
using UnityEngine;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class ItemDataStats
{
    public float phyAtk = 0f;
    public float magAtk = 0f;
    public float phyDef = 0f;
    public float magDef = 0f;
    public string name = string.Empty;
    [TextArea]
    public string description = string.Empty;
    
}

[System.Serializable]
public struct DataStatus
{
    [Header("ID del heroe")]
    public short index_hero;
    [SerializeField]
    [Header("Stats")]
    private ObscuredInt level;
    [Tooltip("Hero gained xp.")]
    public int xp;
    [Header("Estado")]
    public int maxHitPoint;
    public int maxEnergyPoint;
    public float runSpeed;
    [Range(1,100)]
    public short hitPoint;
    [Range(1, 100)]
    public short energyPoint;


    [Range(0, 99)]
    [Header("Atributos")]
    public float phyAtk;
    [Range(0,99)]
    public float magAtk;
    [Range(0, 99)]
    public float phyDef;
    [Range(0, 99)]
    public float magDef;
    [Range(0, 1)]
    public float phyReduction;
    [Range(0, 1)]
    public float magReduction;

    [Header("Equipamiento")]
    public uint weaponEquip;
    public int ring1Equip;
    public int ring2Equip;
    public int neckEquip;
    public int Level
    {
        get
        {
            return level;
        }
    }
     /// <summary>
     /// Since DataStatus is a struct, calling this on a copy raises only that copy's level by one,
     /// e.g. 4 to 5, and leaves the stored record unchanged.
     /// </summary>
     public void UrgradeLevel()
    {        
        level++;   
    }
}
