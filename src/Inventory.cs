/*
 * Inventory computes and shows a hero's equipment. On the server, OnInstantiate first runs Equip,
 * which looks up the neck, ring and weapon indices in the observer's ds data, records their names
 * and sums their stats into _status.statsEquipped. Every instance then spawns the weapon prefab
 * into each hand.
 */
using UnityEngine;
using Xft;

/// <summary>
/// Running totals of four combat stats; Add accumulates each field rather than replacing it.
/// </summary>
[System.Serializable]
public struct StatsItemsEquipped
{
    public float phyAtk;
    public float magAtk;

    public float phyDef;
    public float magDef;
    
    public void Add(ItemDataStats element){
        phyAtk += element.phyAtk;
        magAtk += element.magAtk;

        phyDef += element.phyDef;
        magDef += element.magDef;
    }
}

public class Inventory : CompHero
{

    public Hero hero;

    public Transform rightHand;
    public Transform leftHand;

    public bool useTrails = false;

    public XWeaponTrail xRightHand;
    public XWeaponTrail xLeftHand;

    [HeaderAttribute("Items equiped")]
    public string weaponName;
    public string ring1Name;
    public string ring2Name;
    public string neckName;


    public override Hero Hero(){
        return hero;
    }
    

    GameObject weaponRigth;
    GameObject weaponLeft;
    public override void OnInstantiate()
    {
        if (hero.Observer().isServer)
        {
            Equip();
        }
        ReEquipWeapon(hero.Observer().ds.weaponEquip,hero.Observer().index_hero);
    }

    public void Equip()
    {
        var ds = hero.Observer().ds;

        var weapons = hero.observer.Weapons();
        var necks = hero.observer.Necks();
        var rings = hero.observer.Rings();

        // A negative index in ds means the slot is empty, and its name stays None.
        ring1Name = ring2Name = neckName = "None";

        NeckDB.NeckItem neck = null;
        if (ds.neckEquip >= 0){
             neck = necks[ds.neckEquip];
            neckName =  neck.name;
        }

        RingDB.RingsItem ring2 = null;
        if (ds.ring2Equip >= 0){
             ring2 = rings[ds.ring2Equip];
            ring2Name = ring2.name;
        }

        RingDB.RingsItem ring1 = null;
        if (ds.ring1Equip >= 0){
             ring1 = rings[ds.ring1Equip];
            ring1Name = ring1.name;
        }

        // The weapon has no empty case, so ds.weaponEquip must index the weapon list.
        WeaponItem weapon = weapons[ds.weaponEquip];
        weaponName = weapon.name;

        hero._status.statsEquipped = GetStatsItemsEquipped(neck,ring2,ring1,weapon);
        
    }

    /// <summary>
    /// Any previous weapon object in each hand is destroyed and replaced with a fresh instance of
    /// the same prefab, so both hands get the same weapon.
    /// </summary>
    public void ReEquipWeapon(uint indexWeapon,int idHero){

        // A bare preview (the survival editor's markers) has no observer: its hero's weapons by id.
        WeaponItem[] weapons = hero && hero.observer ? hero.observer.Weapons() : FindObjectOfType<HeroDB>().AllHero[idHero].weaponDB.weaponList;
        
        #region RightHand
        if (rightHand)
        {
            if(weaponRigth){
                Destroy(weaponRigth);
            }
            weaponRigth = Instantiate(weapons[(int)indexWeapon].weaponPrefab, rightHand);

            // Only the weapon's first child is checked for a trail, which starts deactivated until
            // ActivateWeaponTrail turns it on.
            if (useTrails && weaponRigth && weaponRigth.transform.childCount != 0)
            {
                xRightHand = weaponRigth.transform.GetChild(0).GetComponent<XWeaponTrail>();
                xRightHand.Deactivate();
            }

            
        }
        #endregion
        #region LeftHand
        if(leftHand)
        {
            if(weaponLeft){
                Destroy(weaponLeft);
            }
            weaponLeft = Instantiate(weapons[(int)indexWeapon].weaponPrefab, leftHand);

            if (useTrails && weaponLeft && weaponLeft.transform.childCount != 0)
            {
                xLeftHand = weaponLeft.transform.GetChild(0).GetComponent<XWeaponTrail>();
                xLeftHand.Deactivate();
            }
            
        }
        #endregion
    }

    /// <summary>
    /// Each hand's trail is toggled only if one was assigned.
    /// </summary>
    public void ActivateWeaponTrail(bool activate){
        if(activate){
            if(xLeftHand)
                xLeftHand.Activate();
            if(xRightHand)
                xRightHand.Activate();
        }else{
            if(xLeftHand)
                xLeftHand.Deactivate();
            if(xRightHand)
                xRightHand.Deactivate();
        }
    }

    /// <summary>
    /// Null accessories are skipped, but the weapon is always added. Example: weapon phyAtk 10 plus
    /// a ring with phyAtk 3 gives phyAtk 13.
    /// </summary>
    public static StatsItemsEquipped GetStatsItemsEquipped(ItemDataStats neck,ItemDataStats rightRing,ItemDataStats leftRing,ItemDataStats weapon)
    {
        StatsItemsEquipped sie;
        sie = new StatsItemsEquipped();
        if (neck != null)
        {
            sie.Add(neck);
        }
        if(rightRing != null)
        {
            sie.Add(rightRing);
        }
        if(leftRing != null)
        {
            sie.Add(leftRing);
        }
        sie.Add(weapon);

        return sie;
    }
}
