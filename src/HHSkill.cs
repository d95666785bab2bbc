/*
 * Node that unlocks the skill with index id_skill in the hero's skill database. Its icon is set on
 * every Init, but the name and description only when isPlaying is true; the editor calls
 * Init(false).
 */
using UnityEngine;
using UnityEngine.UI;

public class HHSkill : HH {
    string descripcion_skill, name_skill;
    public Image img;

    public override string GetName()
    {
        return name_skill;
    }
    public override string GetDescripcion()
    {
        return descripcion_skill;
    }

    public override void Init(bool isPlaying)
    {
        var gh = nodeAction.nodeHabilidad.gh;
        var dataSkill = gh.heroDB.AllHero[gh.idHero].skillDB.Skill(nodeAction.id_skill);
        img.sprite = dataSkill.skillIcon;

        if (isPlaying)
        {
            descripcion_skill = dataSkill.description;
            name_skill = dataSkill.skillName;
        }
    }

    public override void Comprar(uint diamantes)
    {
        if (!learned)
        {
            //Suma de Datos
            var data = DataStore1.dataUser.GetDataHero(nodeAction.nodeHabilidad.gh.idHero);
            // Unlocking stores 0 at the skill's index in id_skills, and the diamonds paid are
            // added for the reset refund.
            data.tree.id_skills[nodeAction.id_skill] = 0;
            data.tree.diamantes += diamantes;

            DataStore1.SaveDataUser();

            Comprado();
        }
    }
}
