/*
 * Shows either a countdown for the running training or the trained stat's current value, and
 * finishes the training when the countdown completes. InitCooldown stores the cooldown and
 * switches to the countdown view. Update then redraws the fill and the clock every frame and
 * restarts the item's training animation if it is not running. Once the cooldown reports
 * completado, ApplyTraning raises the matching stat, saves and refreshes the display. The view
 * then returns to stats and the items are re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasTrainingStats : MonoBehaviour
{
    [Header("Stats")]
    public GameObject stats;
    public Text t_stats;

    [Header("Cooldown")]
    public GameObject cooldown;
    public Image img_cooldown;
    public Text t_cooldown;

    /// <summary>
    /// InitCooldown stores a one-element array here and InitStats sets it to null, and Update acts
    /// only while it is non-empty.
    /// </summary>
    public DataTrainingCooldown[] dataTraining;

    public EntrenarItem entrenarItem;
    
    public void InitCooldown(DataTrainingCooldown dataTraining)
    {
        this.dataTraining = new DataTrainingCooldown[] { dataTraining };
        cooldown.SetActive(true);
        stats.SetActive(false);
        // Turning the component on makes sure Update runs and tracks the countdown.
        enabled = true;
    }

    public void InitStats()
    {
        stats.SetActive(true);
        cooldown.SetActive(false);
        dataTraining = null;
    }

    void Update()
    {
        if (dataTraining != null && dataTraining.Length > 0)
        {
            // The cooldown updates itself here, before completado and CoolDown() are read below.
            dataTraining[0].UpdateManul();

            if (!dataTraining[0].completado)
            {
                // If CoolDown() returns 30 and length_second is 120, the fill is 0.25.
                img_cooldown.fillAmount = (float)(dataTraining[0].CoolDown() / dataTraining[0].length_second);
                // Adding one second makes the clock round up, so 0.4 seconds shows 00:00:01 rather
                // than 00:00:00.
                double second = dataTraining[0].CoolDown() +1;
                System.TimeSpan T = System.TimeSpan.FromSeconds(second);
                // (int)TotalHours lets hours go past 23 instead of wrapping as T.Hours would.
                t_cooldown.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)T.TotalHours, T.Minutes, T.Seconds);

                // This restarts the training animation when, for example, the scene opens with a
                // cooldown already stored, because EntrenarItem.Start only calls InitCooldown.
                if (!entrenarItem.entrenando)
                {
                    entrenarItem.OnEntrenamiento();
                }
            }
            else
            {
                // The stat is applied and saved before InitStats clears dataTraining.
                // EndEntrenamiento runs last so that it can disable the item again if the new
                // upgrade level reached the limit.
                ApplyTraning();
                InitStats();
                entrenarItem.entrenamientoController.AllItenEnable();
                entrenarItem.EndEntrenamiento();
            }
        }
    }

    void ApplyTraning()
    {
        // Raises the upgrade counter for this type and clears the stored cooldown before the
        // matching stat is incremented below.
        DataStore1.dataUser.GetHeroSelect().training.UrgradeTraining(entrenarItem.type);
        DataStore1.dataUser.GetHeroSelect().training.ClearTraining();

        switch (entrenarItem.type)
        {
            case TypeEntrenar.vida:
                DataStore1.dataUser.GetHeroSelect().data_status.hitPoint++;
                break;
            case TypeEntrenar.energia:
                DataStore1.dataUser.GetHeroSelect().data_status.energyPoint++;
                break;
            case TypeEntrenar.a_fisico:
                DataStore1.dataUser.GetHeroSelect().data_status.phyAtk++;
                break;
            case TypeEntrenar.d_fisica:
                DataStore1.dataUser.GetHeroSelect().data_status.phyDef++;
                break;
            case TypeEntrenar.a_magico:
                DataStore1.dataUser.GetHeroSelect().data_status.magAtk++;
                break;
            case TypeEntrenar.d_magica:
                DataStore1.dataUser.GetHeroSelect().data_status.magDef++;
                break;
        }


        DataStore1.dataUser.UrgradeLevelHero(DataStore1.dataUser.GetHeroSelect());




        // One save persists the upgrade, the cleared cooldown and the stat change together.
        DataStore1.SaveDataUser();
        HeroLocalView.UpdateState();


        
        UpdateInfo();
    }

    /// <summary>
    /// Writes the selected hero's value for this item's stat type into t_stats. It is called at
    /// item Start and after each completed training.
    /// </summary>
    public void UpdateInfo()
    {
       
        switch (entrenarItem.type)
        {
            case TypeEntrenar.vida:
                t_stats.text = "" + DataStore1.dataUser.GetHeroSelect().data_status.hitPoint;
                break;
            case TypeEntrenar.energia:
                t_stats.text = "" + DataStore1.dataUser.GetHeroSelect().data_status.energyPoint;
                break;
            case TypeEntrenar.a_fisico:
                t_stats.text = "" + DataStore1.dataUser.GetHeroSelect().data_status.phyAtk;
                break;
            case TypeEntrenar.d_fisica:
                t_stats.text = "" + DataStore1.dataUser.GetHeroSelect().data_status.phyDef;
                break;
            case TypeEntrenar.a_magico:
                t_stats.text = "" + DataStore1.dataUser.GetHeroSelect().data_status.magAtk;
                break;
            case TypeEntrenar.d_magica:
                t_stats.text = "" + DataStore1.dataUser.GetHeroSelect().data_status.magDef;
                break;
        }

    }
}
