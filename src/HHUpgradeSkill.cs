/*
 * Node that upgrades a skill. Its icon comes from id_skill, while a purchase writes a value
 * decoded from id_skill_urgrade into the hero's id_skills.
 */
using UnityEngine;
using UnityEngine.UI;

public class HHUpgradeSkill : HH
{
    public Image img;
    public override string GetName()
    {
        return "NameUS";
    }
    public override string GetDescripcion()
    {
        return "Descripcion US";
    }

    public override void Init(bool isPlaying)
    {
        var gh = nodeAction.nodeHabilidad.gh;
        var dataSkill = gh.heroDB.AllHero[gh.idHero].skillDB.Skill(nodeAction.id_skill);
        img.sprite = dataSkill.skillIcon;
    }

    public override void Comprar(uint diamantes)
    {
        if (!learned)
        {
            //Suma de Datos
            var data = DataStore1.dataUser.GetDataHero(nodeAction.nodeHabilidad.gh.idHero);

            // id_skill_urgrade packs two numbers: the tens digit is the value stored and the units
            // digit is the slot. For 23, id_skills[3] is set to 2.
            int id_skill = (int)(nodeAction.id_skill_urgrade / 10);
            int key_s = (int)(nodeAction.id_skill_urgrade % 10);

            data.tree.id_skills[key_s] = (short)id_skill;
            data.tree.diamantes += diamantes;

            DataStore1.SaveDataUser();

            Comprado();
        }
    }
}
