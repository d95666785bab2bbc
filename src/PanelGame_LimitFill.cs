/*
 * Maps a fill percentage from 0 to 1 into the image fill range fill_min to fill_max; with 0 and
 * 0.59, a half fill gives 0.295.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class PanelGame_LimitFill : MonoBehaviour
{
    public Image img;
    public float fill_min;
    [Range(0, 1)]
    public float fill_porcent = 1;
    public float fill_max = 0.59f;

    public void setPorcent(float porcent_fill)
    {
        fill_porcent = porcent_fill;
        updateFill();
    }

    void LateUpdate()
    {
        // In play mode it turns itself off, leaving updates to setPorcent.
        if (Application.isPlaying)
        {
            enabled = false;
            return;
        }
        updateFill();
    }
    void updateFill()
    {
        img.fillAmount = fill_min + (fill_max - fill_min) * fill_porcent;
    }
}
