/*
 * Displays one of a hero's three equipped-skill slots. Init either shows an empty placeholder or
 * the slot's skill with its name, energy cost and cooldown. Clicking the slot reports it to
 * HeroHabilidadController, which also toggles its highlight through ButtonSelect.
 */
using LaLiendaCilindro;
using UnityEngine;
using UnityEngine.UI;

public class HeroHabilidadSlot : MonoBehaviour
{
    public HeroHabilidadController heroHabilidadController;

    public int id_slot;
    public int id_skill;
    public Text t_button;
    public Image img_button;
    public Image img_select;

    public Text t_empty;

    public Text t_name;
    public GameObject h_caracteristicas;

    public Text t_energia;
    public Text t_coldown;

    SkillSetting skills;

    public void Init(int id_slot, int idSkill, SkillDB SkillDBHero,Sprite img_base)
    {
        this.id_slot = id_slot;
        this.id_skill = idSkill;
        // -1 means no skill is equipped here. Slot labels are 1-based, so id_slot 0 shows "S1" and
        // "Espacio de Selección 1".
        if (idSkill == -1)
        {
            skills = null;
            t_button.gameObject.SetActive(true);
            img_button.sprite = img_base;

            t_button.text = "S" + (id_slot + 1);

            t_name.gameObject.SetActive(false);

            t_empty.gameObject.SetActive(true);
            t_empty.text = "Espacio de Selección " + (id_slot + 1);

            h_caracteristicas.gameObject.SetActive(false);
        }
        else
        {
            // Any idSkill other than -1 is looked up in the hero's skill database.
            skills = SkillDBHero.Skill(idSkill);
            t_button.gameObject.SetActive(false);
            img_button.sprite = skills.skillIcon;

            t_empty.gameObject.SetActive(false);
            t_name.gameObject.SetActive(true);
            t_name.text = skills.skillName;

            // Concatenating with string.Empty turns the number into its text form.
            t_energia.text = skills.energyCost + string.Empty;
            t_coldown.text = skills.coldown + string.Empty;

            h_caracteristicas.gameObject.SetActive(true);
        }
    }

    public void ButtonSelect(bool select)
    {
        img_select.gameObject.SetActive(select);
    }

    public void HabilidadSelect()
    {
        heroHabilidadController.OpenHabilidades(this);
    }
}
