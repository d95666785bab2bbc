/*
 * Radial fill for the food icon. Each frame it shows the progress of DataDeamon's timer while food
 * is below the maximum. When no DataDeamon exists, the icon is left full and this component
 * removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconComidaFill : MonoBehaviour
{
    DataDeamon dataDeamon;
    public Image image;
    void Start()
    {
        dataDeamon = FindObjectOfType<DataDeamon>();
        if (dataDeamon)
        {
            UpdateState();
        }
        else
        {
            image.fillAmount = 1;
            enabled = false;
            Destroy(this);
        }
    }
    void Update()
    {
        if (dataDeamon)
        {
            UpdateState();
        }
    }
    void UpdateState()
    {
        if (DataStore1.dataUser.recursos.Comida < (int)DataDeamon.maxComida)
        {
            // Converts seconds to minutes and divides by carneColDownSeconds. For example, 30
            // seconds with carneColDownSeconds 2 gives 0.5 / 2 = 0.25 fill. Image.fillAmount
            // clamps values to the range 0 to 1.
            image.fillAmount = (((dataDeamon.seconds / 60f) / dataDeamon.carneColDownSeconds));
        }
        else
        {
            image.fillAmount = 1;
        }
    }
}
