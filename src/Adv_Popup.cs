/*
 * Shows the end-of-level reward sequence on the map. Adv_Tabloide starts Mostrar as a coroutine
 * for a node whose app data has triggerVictory. It plays the parent "show" animation, then waits
 * on up to four PopupWait panels in a fixed order: record, stars, unlocked world and reward info.
 * Each of the first three runs only when its trigger flag is set, while the reward info always
 * runs. When the last panel ends, it raises endPopup and clears the world's saved level triggers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Adventure;

public class Adv_Popup : MonoBehaviour
{

    public Animator anim;
    public Adventure.Adv_Tabloide tabloide;
    

    public Adv_Popup_Info containerInfo;
    public Adv_Popup_Starts containerStarts;
    public Adv_Popup_Record containerRecord;
    public Adv_Popup_World containerWorld;

    /// <summary>
    /// Set when a sequence starts and reset only by Init, so at most one sequence runs per map
    /// build. Adv_Tabloide reads it right after building to decide whether to run its deferred
    /// animations at once.
    /// </summary>
    public bool showPopup;

    public UnityEvent endPopup;

    /// <summary>
    /// Node whose sequence ran last. QuitTriggers clears the saved triggers only when it is set.
    /// </summary>
    Adv_Node lastNode;

    void Awake()
    {
        containerRecord.Init();
        containerInfo.Init();
        containerStarts.Init();


    }

    public void QuitTriggers()
    {
        // Clearing is skipped when no sequence has run. lastNode is reset either way, so a second
        // call does nothing.
        if (lastNode != null)
        {
            DataStore1.dataApp.GetWorld(tabloide.indexWord).levelsTriggers.Clear();
            DataStore1.SaveDataApp();
            Debug.Log("Eliminando los triggers");
        }
        lastNode = null;
    }


    public void Init()
    {

        showPopup = false;
    }

    public IEnumerator Mostrar(Adventure.Adv_Node node)
    {
        // A second call while showPopup is still true logs an error and returns without showing
        // anything.
        if (showPopup)
        {
            Debug.LogError("No debe ocurrir que se manda en el mismo mapa a mostrar el cartel de recompensa");
            yield break;
        }

        // All three checks are needed because the data arrays hold zero or one element, and the
        // first element is read below without further checks.
        if (node.dataAppLevel.Length != 0 && node.dataAppLevel[0].triggerVictory && node.dataUserLevel.Length != 0)
        {

            Show();
            lastNode = node;

            showPopup = true;

            //  mostrar "Nuevo Record"
            if (node.dataAppLevel[0].triggerNewRecord)
            {
                // Each yield waits until the panel calls EndPopup from its own animation event, so
                // the panels appear strictly one after another.
                yield return containerRecord.Show(new DataPopup_Record()
                {
                    dataUserLevel = node.dataUserLevel[0]

                });
            }

            // mostrar las " Estrellas"
            if (node.dataAppLevel[0].triggerNewStar)
            {
                yield return containerStarts.Show(new DataPopup_Starts()
                {
                    tabloide = tabloide,
                    node = node
                });

            }

            //mostrar "desbloqueague uno nuevo mundo"

            if (node.dataAppLevel[0].triggerUnlokedWorld)
            {
                yield return containerWorld.Show(new DataPopup_World()
                {
                    world = -1

                });



            }

            //mostrar la recompenza
            yield return containerInfo.Show(new DataPopup_Info()
            {

                worldAventura = tabloide.indexWord,
                dataAppLevel = node.dataAppLevel[0],
                dataUserLevel = node.dataUserLevel[0]

            });

            // Listeners run only after every panel has closed. QuitTriggers then clears the
            // triggers and saves.
            endPopup.Invoke();
            QuitTriggers();





        }
        else
        {
            Debug.LogError("Si se ejecuta este panel es porque se gano un level.");
        }
    }

    public void Show()
    {
        anim.Play("show");
    }
    public void Hide()
    {
        anim.Play("hide");
    }
}
