/*
 * Runs the skill tree scene. On Start it keeps only the tree graph for the hero selected in the
 * saved data, destroys the others and links the description panel to the one it keeps. A reset
 * goes through a paid confirmation and an SMS send, whose result arrives in Sent_Notification. On
 * success, Resetear refunds the diamonds spent, subtracts the stat bonuses recorded in the tree,
 * resets the skill buttons, clears the tree, saves and reloads the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HabilidadesController : MonoBehaviour
{
    public HabilidadDescripcion hd;
    public PasarelaSMS pasarelaSms;

    [Header("Graficos")]
    public List<GraficaHabilidades> graficos;
    [HideInInspector]
    public GraficaHabilidades graficoSelect;

    [Header("Data Reset")]
    public float costoReiniciar = 1.15f;
    public PopupCompraCUC compraCuc;
    public SmsComponent smsComponent;
    public GameObject waitSMS;

    void Start()
    {
        waitSMS.SetActive(false);
        compraCuc.InitTransition(false);
        hd.InitTransition(false);

        // If no graph matches the selected hero, all graphs are destroyed and graficoSelect stays
        // unset.
        var idHero = DataStore1.dataUser.GetHeroSelect().index_hero;

        for (int i = 0; i < graficos.Count; i++)
        {
            if (idHero == graficos[i].idHero)
            {
                graficos[i].gameObject.SetActive(true);
                graficos[i].hd = hd;
                graficoSelect = graficos[i];
            }
            else
            {
                Destroy(graficos[i].gameObject);
            }
        }
        // The list is emptied so it keeps no references to destroyed objects.
        graficos.Clear();
    }

    #region Botones
    public void Back()
    {
        GameObject.FindObjectOfType<Transicion_Panel>().Show(() => {
            SceneManager.LoadScene("InventarioHero");
        }, 0, false);
    }

    public void ButtomResetear()
    {
        compraCuc.Show(costoReiniciar.ToString(),()=>
        {
            waitSMS.SetActive(true);
            smsComponent.SendMessgeToEtecsa(0,TipoCompra.ResetHabilidades);
        });
    }

    public void Sent_Notification(MessageStatus ms)
    {
        Debug.Log(ms);

        switch (ms)
        {
            case MessageStatus.RESULT_OK:
                Resetear();
                break;
            case MessageStatus.RESULT_ERROR_GENERIC_FAILURE:
                break;
            case MessageStatus.RESULT_ERROR_NO_SERVICE:
                // With no service, a payment gateway dialog is offered; its first callback
                // performs the same reset, and the other two do nothing.
                pasarelaSms.Show(smsComponent.GetDataPasarela(),()=>{
                    Resetear();
                }, () => { }, () => { });
                break;
            case MessageStatus.RESULT_ERROR_NULL_PDU:
                break;
            case MessageStatus.RESULT_ERROR_RADIO_OFF:
                break;
            case MessageStatus.RESULT_USER_CANCELLED:
                break;
            default:
                break;
        }

        // The wait indicator is hidden for every result, including the ones that start the reset.
        waitSMS.SetActive(false);
    }

    public void Resetear()
    { 
        Debug.Log("Reset");
        GameObject.FindObjectOfType<Transicion_Panel>().Show(() => {
            //Quitar Hab
            var data = DataStore1.dataUser.GetDataHero(graficoSelect.idHero);

            // The refund is the sum of diamonds recorded by each purchase in data.tree, cast to
            // int.
            DataStore1.dataUser.recursos.diamantes += (int)data.tree.diamantes;

            data.idSkillButton_0 = 0;
            data.idSkillButton_1 = -1;
            data.idSkillButton_2 = -1;

            // Only the bonuses tracked in the tree are subtracted, so stats gained elsewhere stay.
            // This must run before the tree is replaced.
            data.data_status.hitPoint -= data.tree.hitPoint;
            data.data_status.energyPoint -= data.tree.energyPoint;
            data.data_status.phyAtk -= data.tree.phyAtk;
            data.data_status.magAtk -= data.tree.magAtk;
            data.data_status.phyDef -= data.tree.phyDef;
            data.data_status.magDef -= data.tree.magDef;

            data.tree = new DataTree();

            DataStore1.SaveDataUser();

            SceneManager.LoadScene("HabilidadesHero");
        }, 0, false);

    }

    #endregion

}
