/*
 * On-screen digit keypad for the IP entry. In edit mode, ticking generar rebuilds cantidad copies
 * of the template key. At play time each key is wired to presKey, which forwards digits, delete
 * and next to Panel_IP_Contend. show animates the keypad to the chosen segment, while hide only
 * plays the closing animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Panel_Ip_Teclado : MonoBehaviour
{
    public bool generar;
    public Button_Num_Teclado num;
    public List<Button_Num_Teclado> generados;
    public Panel_IP_Contend ip_controller;
    public int cantidad = 9;

    public iTween.EaseType func_mostrar = iTween.EaseType.easeOutQuart;
    public float time_mostrar = 1f;

    public Animator anima;

    private void Start()
    {
        if(Application.isPlaying)
        {
            // The template key is key 1, and generated key i is key (i + 2) % 10, matching the labels
            // written in Update.
            num.but.onClick.AddListener(() =>
            {
                presKey(1);
            });
            for (int i = 0; i < generados.Count; i++)
            {
                int final = (i + 2) % 10;
                generados[i].but.onClick.AddListener(() =>
                {
                    presKey(final);
                });
            }
        }
    }

    /// <summary>
    /// Labels follow (i + 2) % 10, so the default 9 copies read 2 to 9 and then 0, with the
    /// template as 1.
    /// </summary>
    void Update()
    {
        if (!Application.isPlaying && generar)
        {
            generar = false;
            for (int i =0; i< generados.Count; i++)
            {
                DestroyImmediate(generados[i].gameObject);
            }
            generados.Clear();
            for (int i= 0; i<cantidad; i++)
            {
                Button_Num_Teclado nume = Instantiate<Button_Num_Teclado>(num,num.transform.parent);
                nume.num.text = "" + ((i + 2) % 10);
                generados.Add(nume);
            }
        }
    }


    /// <summary>
    /// Codes 0–9 enter that digit, 11 deletes the last digit and 12 moves to the next segment; any
    /// other code is ignored.
    /// </summary>
    public void presKey(int tipo)
    {
        if(tipo==11)
        {
            ip_controller.borrarLast();
        }
        else if(tipo==12)
        {
            ip_controller.siguiente();
        }
        else if(tipo>=0 && tipo<=9)
        {
            ip_controller.setNumber(tipo);
        }
    }


    public void show(Imput_Num_IP num_ip_select)
    {
        gameObject.SetActive(true);
        anima.Play("teclado_show",0,0);
        // Moves to the selected segment's world position over time_mostrar seconds.
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "position", num_ip_select.transform.position,
            "islocal", false,
            "easetype", func_mostrar,
            "time", time_mostrar));
    }

    public void hide()
    {
        anima.Play("teclado_hide", 0, 0);
    }

    /// <summary>
    /// Deactivates the keypad; hide leaves it active.
    /// </summary>
    void desactivar()
    {
        gameObject.SetActive(false);
    }
}
