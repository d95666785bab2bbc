/*
 * Represents one entry in the skill picker list. SetHabilidad gives it a skill index, an icon and
 * equipped/locked overlays. A click sends the entry back to the HeroTodasHabilidades list that
 * configured it.
 */
using LaLiendaCilindro;
using UnityEngine;
using UnityEngine.UI;

public class HeroHabilidadButton : MonoBehaviour
{
    public Image img;
    public Button button;

    public GameObject equipado;
    public GameObject locked;

    HeroTodasHabilidades heroTodasHabilidades;

    public int index_habilidad;

    public void SetHabilidad(int index_habilidad, HeroTodasHabilidades heroTodasHabilidades, SkillSetting skill, bool equipado, bool locked)
    {
        this.index_habilidad = index_habilidad;
        img.sprite = skill.skillIcon;
        this.equipado.SetActive(equipado);
        this.locked.SetActive(locked);
        // A skill can be picked only when it is unlocked and not already in one of the hero's
        // slots.
        button.interactable =  !locked && !equipado;
        this.heroTodasHabilidades = heroTodasHabilidades;
    }

    public void SelectHabilidad()
    {
        // Requires SetHabilidad to have run first, because that is what stores the list reference.
        heroTodasHabilidades.SelectHabilidad(this);
    }
}
