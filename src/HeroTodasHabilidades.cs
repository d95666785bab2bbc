/*
 * Skill picker for one slot. Init records the slot and the controller, moves the arrow to the
 * slot, rebuilds the buttons and shows the panel. Button i always stands for skill i of the hero's
 * skill database, marked equipped or locked from the controller's dataHero. Picking a skill saves
 * it into the slot and refreshes both the slot row and the picker.
 */
using LaLiendaCilindro;
using UnityEngine;

public class HeroTodasHabilidades : TransitionUI
{
    public RectTransform flecha;
    public HeroHabilidadButton[] b_habilidades;

    HeroHabilidadController heroHabilidadController;

    public int id_slot;

    /// <summary>
    /// Starts hidden, so Init is what first shows the panel.
    /// </summary>
    private void Start()
    {
        show = false;
        gameObject.SetActive(false);
    }

    public override void OnHide()
    {
        heroHabilidadController.ClosePanelHabilidades();
        base.OnHide();
    }

    public void Init(int id_slot, float item_poss, HeroHabilidadController heroHabilidadController)
    {
        this.heroHabilidadController = heroHabilidadController;
        this.id_slot = id_slot;

        flecha.anchoredPosition = new Vector2(flecha.anchoredPosition.x, item_poss);

        UpdateState();
        Show();
    }

    public void UpdateState()
    {
        var dataHero = heroHabilidadController.dataHero;

        // A skill is equipped when any of the three slots holds its index. It is locked when the
        // hero's skill tree stores -1 for it.
        for (int i = 0; i < b_habilidades.Length; i++)
        {
            SkillSetting skill = heroHabilidadController.heroSkillDB.Skill(i);
            b_habilidades[i].SetHabilidad(i,
                                        this,
                                        skill,
                                        (dataHero.idSkillButton_0 == i ||
                                        dataHero.idSkillButton_1 == i ||
                                        dataHero.idSkillButton_2 == i),
                                        dataHero.tree.id_skills[i] == -1
                );
        }

    }

    public void SelectHabilidad(HeroHabilidadButton heroHabilidadButton)
    {
        // Writes to the slot captured in Init, then persists the user data right away.
        DataStore1.dataUser.EquiparHabilidad(heroHabilidadController.dataHero.index_hero, id_slot, heroHabilidadButton.index_habilidad);
        DataStore1.SaveDataUser();
        // The controller refreshes first because it reassigns dataHero, which this UpdateState
        // then reads.
        heroHabilidadController.UpdateState();
        UpdateState();
    }
}
