/*
 * One segment of an IPv4 address. When it loses selection its text is normalised: empty becomes 0,
 * a number is rewritten without leading zeros and capped at 255, and a first segment of 0 becomes
 * 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Imput_Num_IP : MonoBehaviour
{
    public bool select = false;
    public InputField i;

    public bool isFirtNumber = false;

    public void setSelect(bool select)
    {
        this.select = select;

        if (!select)
        {
            if (i.text.Length == 0)
                i.text = "0";

            int num = 0;
            if (int.TryParse(i.text, out num))
            {
                if (num > 255)
                    i.text = "255";
                else
                    i.text = "" + num;
            }

            if (isFirtNumber && i.text.Equals("0"))
            {
                i.text = "1";
            }
        }


    }

}
