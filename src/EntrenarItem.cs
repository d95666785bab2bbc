/*
 * Represents one clickable training station for a stat type. Start loads its upgrade level from
 * the selected hero and disables it when it cannot be upgraded or when a cooldown of another type
 * is running. It hands a stored cooldown of its own type to trainingStats. StartEntrenamiento pays
 * diamonds and food, stores a new cooldown, saves and starts training. EndEntrenamiento is called
 * by trainingStats when the cooldown completes; it returns to idle and reloads the level. The
 * disable and entrenando flags decide whether a click can select the item.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
public class EntrenarItem : MonoBehaviour {

    /// <summary>
    /// Copied from the saved training data by UpdateState and compared with maxUrgrade by
    /// CamPlusUrgrade.
    /// </summary>
    public int urgrade;
    public int maxUrgrade;
    public string ItemName = string.Empty;
    /// <summary>
    /// Number of food units charged each time a training starts.
    /// </summary>
    public int comida = 1;

    public Animator anima;

    public EntrenamientoController entrenamientoController;
    public HeroMuestraController heroMuestraController;

    public TypeEntrenar type;

    public GameObject item_contend;
    public GameObject item_body;

    [Header("Config")]
    public FuncionIten funcionDiamantes;
    public FuncionIten funcionTiempo;

    public CanvasTrainingStats trainingStats;

    public bool disable;
    /// <summary>
    /// Set by OnEntrenamiento and cleared by EndEntrenamiento. While set, it blocks selection and
    /// makes the finish button show.
    /// </summary>
    public bool entrenando;

    void Start()
    {
        UpdateState();

        if (!CamPlusUrgrade())
        {
            DisableInmediato();
        }

        // Starting each item at a random point of the idle clip puts the items out of step with
        // one another.
        anima.Play("idle", 0, Random.Range(0f, 0.9f));

        // Only one cooldown is read per hero, so an item of any other type stays locked while it
        // runs.
        DataTrainingCooldown dataEntrenar = DataStore1.dataUser.GetHeroSelect().training.getTrainingCooldown();
        if (dataEntrenar != null)
        {
            if (dataEntrenar.typeEntrenar == type)
            {
                trainingStats.InitCooldown(dataEntrenar);
            }
            else
            {
                DisableInmediato();
            }
        }
        else
        {
            trainingStats.InitStats();
        }

        trainingStats.UpdateInfo();
    }

    public void UpdateState()
    {
        SetUrgrade(DataStore1.dataUser.GetHeroSelect().training.urgrade[type]);
    }

    public void SetUrgrade(int urgrade)
    {
        this.urgrade = urgrade;
        funcionDiamantes.value = urgrade;
        funcionTiempo.value = urgrade;
    }

    public void Enable()
    {
        // Re-enabling is refused once the item is at its limit or the hero is at max level.
        if (CamPlusUrgrade())
        {
            disable = false;
            anima.SetInteger("state", (int)StateAnimatorItem.enable);
        }
    }
    public void Disable()
    {
        disable = true;
        anima.SetInteger("state", (int)StateAnimatorItem.disable);
    }
    public void DisableInmediato()
    {
        disable = true;
        anima.SetInteger("state", (int)StateAnimatorItem.disableInmediato);
    }

    public void OnEntrenamiento()
    {
        entrenando = true;
        StartCoroutine(heroMuestraController.Traning(type));
        anima.SetInteger("state", (int)StateAnimatorItem.entrenamiento);
        switch (type)
        {
            case TypeEntrenar.vida:
                anima.Play("training_vida", 0, 0);
                break;
            case TypeEntrenar.energia:
                anima.Play("training_energia", 0, 0);
                break;
            case TypeEntrenar.a_fisico:
                anima.Play("training_a_fisico", 0, 0);
                break;
            case TypeEntrenar.d_fisica:
                anima.Play("training_d_fisica", 0, 0);
                break;
            case TypeEntrenar.a_magico:
                anima.Play("training_a_magico", 0, 0);
                break;
            case TypeEntrenar.d_magica:
                anima.Play("training_d_magica", 0, 0);
                break;
        }
    }

    public void Select()
    {
        anima.SetTrigger("select");
    }

   


    void OnMouseUpAsButton()
    {
        // A click needs an upgradable, idle and enabled item and a closed message panel.
        if (CamPlusUrgrade() && CanSelectItem())
        {
            if (entrenamientoController.CanSelectItem())
            {
                entrenamientoController.entrenarMensaje.SelectItem(this);
            }
        }
    }


    public bool CanSelectItem()
    {
        return !entrenando && !disable;
    }

    public bool CamPlusUrgrade()
    {
        // Both limits must hold: urgrade 3 with maxUrgrade 5 still returns false if the hero's
        // Level equals HeroMaxLevel.
        return (urgrade < maxUrgrade) && (DataStore1.dataUser.GetHeroSelect().data_status.Level < DataStore1.dataUser.HeroMaxLevel);
    }


    public bool StartEntrenamiento()
    {
        // Cost is read from the curve at the current level, and nothing is charged unless both
        // diamonds and food are enough.
        if (DataStore1.dataUser.recursos.diamantes >= funcionDiamantes.GetValue() && DataStore1.dataUser.recursos.HasComida(comida))
        {
            DataStore1.dataUser.recursos.diamantes -= funcionDiamantes.GetValue();
            DataStore1.dataUser.recursos.SubtractComida((uint)comida);

            // Replaces any stored cooldown with a single new one built from this type and
            // funcionTiempo's value.
            DataStore1.dataUser.GetHeroSelect().training.trainingCooldown =
                new DataTrainingCooldown[] { 
                    new DataTrainingCooldown(type, funcionTiempo.GetValue()) 
                };

            // Saving before the UI changes keeps the spent resources and the new cooldown stored
            // together.
            DataStore1.SaveDataUser();

            trainingStats.InitCooldown(DataStore1.dataUser.GetHeroSelect().training.getTrainingCooldown());

            // Locks the other items and starts this item's training animation.
            entrenamientoController.ItenEntrenando(this);

            HeroLocalView.UpdateState();

            Debug.Log("StartTraining");
            return true;
        }
        else
        {
            // Nothing is spent on this path, and the caller shows the insufficient-resources
            // notice.
            return false;
        }
    }

    public void EndEntrenamiento()
    {
        StartCoroutine(heroMuestraController.EndTraining());
        anima.Play("idle", 0, 0);
        entrenando = false;
        // Reloads urgrade after trainingStats raised it, then disables the item if that reached
        // the limit.
        UpdateState();
        if (!CamPlusUrgrade())
        {
            Disable();
        }
    }
}
