/*
 * Covers the hero preview used on the management screens. DB_HeroMuestra maps hero ids to
 * DataHeroMuestra entries, each holding a model and a weapon database. HeroMuestra is the spawned
 * model: it swaps weapon prefabs in its hand transforms and drives training animations through the
 * "training" animator integer. The partial HeroMuestraController adds a one-argument Generate that
 * forwards to its three-argument overload.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class HeroMuestraController
{
    /// <summary>
    /// The training screen's preview: the hero with its equipped weapon and the first idle.
    /// </summary>
    public void Generate(int index_hero_db)
    {
        Generate(index_hero_db, true, 0);
    }
}

[System.Serializable]
public class DataHeroMuestra
{
    public string name;
    public int idHero;
    public HeroMuestra db_hero;
    public WeaponDB db_weapon;
}

public class DB_HeroMuestra : MonoBehaviour
{
    [SerializeField]
    DataHeroMuestra[] heroMuestra;

    /// <summary>
    /// Returns the first entry whose idHero matches, or null when none does, so with duplicate ids
    /// the earlier entry wins.
    /// </summary>
    public DataHeroMuestra this[int idHero]
    {
        get
        {
            var hm = System.Linq.Enumerable.FirstOrDefault<DataHeroMuestra>(heroMuestra, s => s.idHero == idHero);
            return hm;
        }
    }

    /// <summary>
    /// Copies each model's object name into its entry so the inspector list labels match the
    /// models.
    /// </summary>
    public void UpdateManual()
    {
        for (int i = 0; i < heroMuestra.Length; i++)
        {
            heroMuestra[i].name = heroMuestra[i].db_hero.name;
        }
    }
}

public class HeroMuestra : MonoBehaviour
{
    public Transform rightHand;
    public Transform leftHand;

    GameObject weaponRigth;
    GameObject weaponLeft;

    public Animator anim;

    /// <summary>
    /// Looks up the weapon by index in the given database, then equips it.
    /// </summary>
    public void ReEquipWeapon(int index_weapon, WeaponDB weapons)
    {
        ReEquipWeapon(index_weapon, weapons.weaponList[index_weapon]);
    }

    /// <summary>
    /// Each hand that has a transform assigned loses its previous weapon clone and gets a fresh
    /// clone of the same prefab. A hand left unassigned gets nothing.
    /// </summary>
    public void ReEquipWeapon(int index_weapon, WeaponItem weapon)
    {
        if (leftHand)
        {
            if (weaponLeft)
            {
                Destroy(weaponLeft);
            }
            weaponLeft = Instantiate(weapon.weaponPrefab, leftHand);
        }

        if (rightHand)
        {
            if (weaponRigth)
            {
                Destroy(weaponRigth);
            }
            weaponRigth = Instantiate(weapon.weaponPrefab, rightHand);

        }
    }

    /// <summary>
    /// Each training type sets the "training" animator integer to a fixed value from 0 to 5.
    /// </summary>
    public void Traning(TypeEntrenar typeEntrenar)
    {
        switch (typeEntrenar)
        {
            case TypeEntrenar.none:
                // The end trigger fires only when training is running, so repeated none calls do
                // not queue extra triggers.
                if (anim.GetInteger("training") != -1)
                {
                    anim.SetTrigger("endTraining");
                    anim.SetInteger("training", -1);
                }
                break;
            case TypeEntrenar.vida:
                anim.SetInteger("training", 0);
                break;
            case TypeEntrenar.a_fisico:
                anim.SetInteger("training", 1);
                break;
            case TypeEntrenar.d_fisica:
                anim.SetInteger("training", 2);
                break;
            case TypeEntrenar.energia:
                anim.SetInteger("training", 3);
                break;
            case TypeEntrenar.a_magico:
                anim.SetInteger("training", 4);
                break;
            case TypeEntrenar.d_magica:
                anim.SetInteger("training", 5);
                break;
        }
    }
}
