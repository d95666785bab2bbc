/*
 * Controls a shop screen with three tabs: inventory, items and resources. Each tab has a panel, a
 * description and a TiendaVinneta tab button. Init sets the starting tab from the static
 * panelShowOnStart, which other scenes set before loading the shop. Tab switches go through
 * `canChange`, which stays false until Init finishes and for delayChangePanel seconds after each
 * switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;


public class TiendaController : MonoBehaviour
{
    public static TypePanelTienda panelShowOnStart;
    public PasarelaSMS pasarelaSMS;

    public TiendaInventario inventario;
    public TiendaDescripcionInventario descripcionInventario;

    public TiendaItems items;
    public TiendaDescripcionItems descripcionItems;

    public TiendaRecursos recursos;
    public TiendaDescripcionRecursos descripcionRecursos;

    public TiendaVinneta v_inventario;
    public TiendaVinneta v_items;
    public TiendaVinneta v_recursos;

    public float delayChangePanel = 1;
    bool canChange = false;
    static Action atb;
    public void InvokeEnableChange()
    {
        canChange = true;
    }
    public void DelayChange()
    {
        canChange = false;
        // Invoke calls the method by its name as a string, so renaming InvokeEnableChange would
        // stop `canChange` from coming back.
        Invoke("InvokeEnableChange", delayChangePanel);
    }
    private void Start()
    {
        StartCoroutine(Init());   
    }
    IEnumerator Init()
    {
        // Waits one frame, so the other objects' Start methods have run before the panels are set
        // up.
        yield return null;
        pasarelaSMS.InitTransition();

        bool showInventario = panelShowOnStart== TypePanelTienda.Inventaio;
        descripcionInventario.Init(showInventario);
        inventario.InitTransition(showInventario);
        v_inventario.Select(showInventario);


        bool showItems = panelShowOnStart == TypePanelTienda.Items;
        descripcionItems.Init(showItems);
        items.InitTransition(showItems);
        v_items.Select(showItems);

        bool showRecursos = panelShowOnStart == TypePanelTienda.Recursos;
        descripcionRecursos.Init(showRecursos);
        recursos.InitTransition(showRecursos);
        v_recursos.Select(showRecursos);

        canChange = true;
        // Resets the static field, so the next visit opens on inventory unless a caller sets it
        // again.
        panelShowOnStart = TypePanelTienda.Inventaio;
    }
    public void MostrarInventario()
    {
        if (canChange)
        {
            Mostrar(true, false, false);
            DelayChange();
        }
    }
    public void MostrarItem()
    {
        if (canChange)
        {
            Mostrar(false,true,false);
            DelayChange();
        }
    }
    public void MostrarRecursos()
    {
        if (canChange)
        {
            Mostrar(false, false, true);
            DelayChange();
        }
    }
    /// <summary>
    /// Every panel gets either Show or Hide. The chosen tab's button is scaled and made
    /// non-interactive.
    /// </summary>
    public void Mostrar(bool b_inventario,bool b_item, bool b_recursos)
    {
        if (b_inventario)
        {
            descripcionInventario.Show();
            inventario.Show();
            v_inventario.Select(true);
        }
        else
        {
            descripcionInventario.Hide();
            inventario.Hide();
            v_inventario.Select(false);
        }

        if (b_item)
        {
            descripcionItems.Show();
            items.Show();
            v_items.Select(true);
        }
        else
        {
            descripcionItems.Hide();
            items.Hide();
            v_items.Select(false);
        }

        if (b_recursos)
        {
            descripcionRecursos.Show();
            recursos.Show();
            v_recursos.Select(true);
        }
        else
        {
            descripcionRecursos.Hide();
            recursos.Hide();
            v_recursos.Select(false);
        }
    }
    public void Back()
    {
        // Loads the main scene only after the transition's callback runs.
        FindObjectOfType<Transicion_Panel>().Show(()=>SceneManager.LoadScene("ScenaPrincipal"));
    }
}
