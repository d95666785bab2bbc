/*
 * Controls the three equipped-skill slots for the selected hero. SelectHero stores the hero, and
 * UpdateState loads its saved data and skill database into the slots. Clicking a slot calls
 * OpenHabilidades, which highlights that slot, shows the backdrop and opens the picker aligned to
 * it. The picker reads dataHero and heroSkillDB from here.
 */
using UnityEngine;

public class HeroHabilidadController : TransitionUI
{
    public HeroDB db_hero;

    [HideInInspector]
    public HeroListItem item_selected;
    [HideInInspector]
    public SkillDB heroSkillDB;
    [HideInInspector]
    public DataHero dataHero;

    public HeroTodasHabilidades heroTodasHabilidades;
    public HeroHabilidadFondoIntermedio heroHabilidadFondoIntermedio;

    public Sprite img_base;

    public HeroHabilidadSlot[] slots;


    HeroHabilidadSlot selectedSlot;

    public override void OnShow()
    {

        foreach (var item in slots)
        {
            item.ButtonSelect(false);
        }

        base.OnShow();
    }


    public void OpenHabilidades(HeroHabilidadSlot Slot)
    {
        // heroSkillDB is null when the selected hero is not owned, so the picker never opens for
        // such a hero.
        if (heroSkillDB)
        {
            if (selectedSlot)
            {
                selectedSlot.ButtonSelect(false);
            }
            selectedSlot = Slot;
            selectedSlot.ButtonSelect(true);
            heroHabilidadFondoIntermedio.Show();
            // Passing the slot's y position lets the picker point its arrow at the slot that was
            // clicked.
            heroTodasHabilidades.Init(Slot.id_slot, (Slot.transform as RectTransform).anchoredPosition.y, this);
        }
    }

    


    public void UpdateState()
    {
        // A null result means the user does not own this hero. The skill state is then cleared and
        // the slots keep their previous contents.
        dataHero = DataStore1.dataUser.GetDataHero(item_selected.index_hero);
        if (dataHero != null)
        {
            heroSkillDB = db_hero.AllHero[item_selected.index_hero].skillDB;
            slots[0].Init(0,dataHero.idSkillButton_0, heroSkillDB,img_base);
            slots[1].Init(1,dataHero.idSkillButton_1, heroSkillDB, img_base);
            slots[2].Init(2,dataHero.idSkillButton_2, heroSkillDB, img_base);
        }
        else
        {
            heroSkillDB = null;
            dataHero = null;
        }          
    }

    /// <summary>
    /// Called by the picker's OnHide so the clicked slot loses its highlight.
    /// </summary>
    public void ClosePanelHabilidades()
    {
        if (selectedSlot)
        {
            selectedSlot.ButtonSelect(false);
        }
    }

    public void SelectHero(HeroListItem item_selected)
    {
        this.item_selected = item_selected;

        UpdateState();
    }
}
