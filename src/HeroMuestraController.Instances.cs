/*
 * Keeps one preview model per hero id under hero_contend, all created hidden, and shows only the
 * selected one. Generate equips each model with the user's saved weapon for owned heroes or the
 * stats default otherwise and stores it in list_hero; SelectHero swaps the visible model and
 * resets the drag rotation. The training coroutines wait until some model has been selected before
 * passing the training state to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class HeroMuestraController : MonoBehaviour
{
    public MuestraRotate muestraRotate;
    public DB_HeroMuestra db_hero;
    public StatsDB statsDB;
    public GameObject hero_contend;
    public Dictionary<int, HeroMuestra> list_hero;
    public HeroMuestra hero_select;


    private void Awake()
    {
        list_hero = new Dictionary<int, HeroMuestra>();
    }

    public IEnumerator EndTraining()
    {
        StopAllCoroutines();
        // Polls at each end of frame until SelectHero has set a model.
        while (!hero_select)
        {
            yield return new WaitForEndOfFrame();
        }
        hero_select.Traning(TypeEntrenar.none);
    }

    public IEnumerator Traning(TypeEntrenar typeEntrenar)
    {
        while (!hero_select)
        {
            yield return new WaitForEndOfFrame();
        }
        
        hero_select.Traning(typeEntrenar);
    }

    /// <summary>
    /// idle goes to the model's Animator integer "idle"; adding to list_hero throws if this id was
    /// already generated.
    /// </summary>
    public void Generate(int index_hero_db,bool enable_weapon,int idle)
    {
		HeroMuestra hero_= InstanceHero(db_hero[index_hero_db]);

		if (enable_weapon)
		{
			// Starts from the stats default weapon and switches to the saved equipped weapon when
			// the user owns the hero.
			int index_weapon_db = (int)statsDB[index_hero_db].ds.weaponEquip;

			if (DataStore1.dataUser.HasHero(index_hero_db))
			{
				index_weapon_db = (int)DataStore1.dataUser.GetDataHero(index_hero_db).data_status.weaponEquip;
			}

			EquiparWeapon(hero_, index_weapon_db, db_hero[index_hero_db]);
		}
		
        hero_.gameObject.SetActive(false);
        hero_.anim.SetInteger("idle",idle);
        list_hero.Add(index_hero_db, hero_);
    }

    /// <summary>
    /// Throws if Generate never ran for this id; choosing the visible model again changes nothing.
    /// </summary>
    public void SelectHero(int index_hero_db)
    {
        HeroMuestra _hero = list_hero[index_hero_db];
        if (_hero != hero_select)
        {
            if (hero_select)
            {
                hero_select.gameObject.SetActive(false);
                // Rotation is reset only when a previous model was visible.
                muestraRotate.ResetMuestra();
            }
            _hero.gameObject.SetActive(true);
            hero_select = _hero;
        }
    }

    HeroMuestra InstanceHero(DataHeroMuestra data_hero)
    {
        HeroMuestra hero = Instantiate(data_hero.db_hero, hero_contend.transform);
        hero.transform.localPosition = Vector3.zero;
        return hero;
    }

    void EquiparWeapon(HeroMuestra hero_, int index_weapon,DataHeroMuestra data_hero)
    {
        hero_.ReEquipWeapon(index_weapon, data_hero.db_weapon);
        hero_.gameObject.SetActive(false);
    }
}
