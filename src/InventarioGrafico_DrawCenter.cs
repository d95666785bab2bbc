/*
 * Scales the concentric background images of the stat graph. UpdateManua gets the graph's full
 * scale and picks a ring count n. Image i targets scale (i+1)/n, and images whose scale exceeds 1
 * are hidden. Scales ease toward their targets in play mode and jump in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventarioGrafico_DrawCenter : MonoBehaviour
{
    public RectTransform[] imgs_grap;

    public float[] scala_actual;
    public float[] scala_destino;

    /// <summary>
    /// scala_actual and scala_destino must have at least as many entries as imgs_grap.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < imgs_grap.Length; i++)
        {
            scala_actual[i] = 1;
            scala_destino[i] = 1;
        }
    }


    public void UpdateManua(float max_value)
    {
        // Example: a scale of 40 with 6 images gives n = 6, so the images target 1/6 to 6/6. With
        // a scale of 30, n = 5, so the sixth image targets 6/5 and is hidden.
        int n = (int)Mathf.Clamp(max_value / imgs_grap.Length, 0, 10);
       
        for (int i = 0; i < imgs_grap.Length; i++)
        {
            scala_destino[i] = (i + 1) * (1f / (n ));
        }
        UpdateStateImg();
    }

    /// <summary>
    /// This runs only when InventarioGrafico_Centro calls UpdateManua, so the easing advances only
    /// on frames where the graph is changing.
    /// </summary>
    void UpdateStateImg()
    {
        for (int i = 0; i < scala_actual.Length; i++)
        {
            if (Application.isPlaying)
                scala_actual[i] = Mathf.Lerp(scala_actual[i], scala_destino[i], 5f * Time.deltaTime);
            else
                scala_actual[i] = scala_destino[i];
        }

        for (int i = 0; i < imgs_grap.Length; i++)
        {
            if (scala_actual[i] > 1)
            {
                imgs_grap[i].gameObject.SetActive(false);
            }
            else
            {
                imgs_grap[i].gameObject.SetActive(true);
                imgs_grap[i].localScale = new Vector3(scala_actual[i], scala_actual[i], 1);
            }
        }
    }
}
