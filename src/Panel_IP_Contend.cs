/*
 * Edits a four-segment IP address with the on-screen keypad and hands the joined address to
 * PartidaSelectView to connect. index_seg holds the selected segment, or -1 for none.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Panel_IP_Contend : MonoBehaviour
{
    public GameObject fondo;
    public Imput_Num_IP[] list_c;
    public Panel_Ip_Teclado ip_teclado;

    public int index_seg = -1;

    /// <summary>
    /// When true, the next digit replaces the segment text instead of being appended. For example,
    /// select a segment holding 192 and press 1 then 0, and it reads 10.
    /// </summary>
    public bool isFirst = false;

    public PartidaSelectView partidaSelectView;
    private void Start()
    {
        loadMask_VLAM();
        desselect();

    }

    void loadMask_VLAM()
    {
        // Pre-fills the first three segments from this machine's IPv4 address and sets the last to
        // 1; an address that does not split into four parts leaves the fields untouched.
        string[] ip_segmentada = Network.player.ipAddress.Split('.');
        if(ip_segmentada.Length==4)
        {
            list_c[0].i.text = ip_segmentada[0];
            list_c[1].i.text = ip_segmentada[1];
            list_c[2].i.text = ip_segmentada[2];
            list_c[3].i.text = "1";
        }
    }

    public void siguiente()
    {
        if(index_seg< list_c.Length-1)
        {
            selectIpSegment(index_seg + 1);
            isFirst = true;
        }
        else
        {
            desselect();
        }
    }

    public void setNumber(int num)
    {
        if(isFirst)
        {
            isFirst = false;
            getActual().i.text = "" + num;
        }
        else
        {
            getActual().i.text += "" + num;
        }
    }

    public void borrarLast()
    {
        isFirst = false;
        if (getActual().i.text.Length > 0)
        {
            string txt = getActual().i.text;
            txt = txt.Substring(startIndex: 0, length: (txt.Length - 1));
            getActual().i.text = txt;
        }
    }

    /// <summary>
    /// Valid only while a segment is selected; with index_seg at -1 the array lookup throws.
    /// </summary>
    public Imput_Num_IP getActual()
    {
        return list_c[index_seg];
    }

    public void selectIpSegment(int ps)
    {
        if (index_seg != ps)
        {
            index_seg = ps;
            isFirst = true;

            foreach (Imput_Num_IP i in list_c)
            {
                if (i.select)
                    i.setSelect(false);
            }
            getActual().setSelect(true);
            fondo.SetActive(true);

            ip_teclado.show(getActual());
        }
    }

    public void desselect()
    {
        ip_teclado.hide();
        fondo.SetActive(false);
        if (index_seg != -1)
            if (getActual().select)
                getActual().setSelect(false);
        index_seg = -1;
    }

    /// <summary>
    /// Deselecting first normalises the open segment (empty to 0, capped at 255) before the four
    /// texts are joined with dots.
    /// </summary>
    public void Connect()
    {
        desselect();
        partidaSelectView.connectClient(list_c[0].i.text + "." + list_c[1].i.text + "." + list_c[2].i.text + "." + list_c[3].i.text);
    }

}
