/*
 * Hero component for damage and healing numbers. popUp sends amount and type to the hero's
 * observer via CallRpc_PopUp. InstancePopUp spawns PopUpGeneric at a randomly jittered position
 * and fills in its DamagePopup. The fields are set right after Instantiate, before the popup's
 * Start reads them.
 */
using UnityEngine;


public class PopUp : CompHero
{
    public Hero hero;

    public Transform PopUpGeneric;

    public DamageOutlineFlash damageFlash;


    public override Hero Hero()
    {
        return hero;
    }


    public void popUp(short amount, int type)
    {

        hero.Observer().CallRpc_PopUp(amount, type);

    }

    public void InstancePopUp(short amount, int type)
    {

        Transform popuppText = Instantiate(PopUpGeneric, transform.position + Random.insideUnitSphere * 0.4f, transform.rotation);

        // Amounts of zero or more count as damage: red for type 0, magenta for any other type,
        // plus the outline flash. Negative amounts count as healing: green at font size 8.
        if (amount >= 0)
        {
            if (type == 0)
            {
                popuppText.GetComponent<DamagePopup>().textColor = Color.red;
            }
            else
            {
                popuppText.GetComponent<DamagePopup>().textColor = Color.magenta;
            }

            if (damageFlash)
            {
                damageFlash.StartDamageFlash();
            }


        }
        else
        {
            popuppText.GetComponent<DamagePopup>().textColor = Color.green;

            popuppText.GetComponent<DamagePopup>().TextFontSize = 8;
        }

        // Only the magnitude is shown, so -20 appears as 20.
        popuppText.GetComponent<DamagePopup>().damage = System.Math.Abs(amount).ToString();






    }


}
