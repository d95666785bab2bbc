/*
 * Animates the six-axis stat graph, in edit mode as well as in play mode. SetNewValues stores the
 * target values and sets margen_destino, the axis scale, from the largest value. While any value
 * differs from its target, each frame eases values toward the targets. It then repositions the
 * points along their axes, redraws the edges between neighbouring points and resizes the
 * background rings in drawCenter. margen eases toward margen_destino every frame.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class InventarioGrafico_Centro : MonoBehaviour
{
    public Canvas canvas;
    public InventarioGrafico_DrawCenter drawCenter;

    private float margen_destino;
    private float margen;

    
  

    [Range(0, 99)]
    public float[] values;

    [Range(0, 99)]
    public float[] values_destino;

    public bool isUpdate = false;

    public Text[] t_values;
    public RectTransform[] point;
    public RectTransform[] aristas;
    public RectTransform[] destino;

    public float velocidad_aristas = 5f;
    public float velocidad_margen = 10f;

    // Update is called once per frame
    void Update()
    {
        // Points and edges are only recomputed while some value still differs from its target.
        isUpdate = HasChange();

        if (isUpdate)
        {
            drawCenter.UpdateManua(GetMargenDestinoPorcent());
            UpdateTransition();
            UpdateState();
        }
        UpdateMargen();

    }

    /// <summary>
    /// Stores the caller's array itself. HasChange indexes it with values.Length, so it must be at
    /// least as long as values.
    /// </summary>
    public void SetNewValues(float[] values_destino)
    {
        this.values_destino = values_destino;
        CalculateMaxValue();
    }

    public bool HasChange()
    {
        // Returns at the first differing axis. If that axis is within 0.2 of its target it snaps
        // there, and the next frame moves on to the remaining axes.
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] != values_destino[i])
            {
                if (Mathf.Abs(values[i] - values_destino[i]) < 0.2f)
                {
                    values[i] = values_destino[i];
                }
                return true;
            }
        }
        return false;
    }

    private void UpdateMargen()
    {
        margen = Mathf.Lerp(margen,margen_destino, velocidad_margen * Time.deltaTime);
    }

    private void UpdateTransition()
    {
        for (int i = 0; i < values.Length; i++)
        {
            // In edit mode there is no frame timing, so values jump straight to their targets.
            if (Application.isPlaying)
                values[i] = Mathf.Lerp(values[i], values_destino[i], velocidad_aristas * Time.deltaTime);
            else
                values[i] = values_destino[i];
        }
    }

    private void UpdateState()
    {
        for (int i = 0; i < values.Length; i++)
        {
            // The label shows the value truncated to an integer.
            t_values[i].text = (int)values[i] + string.Empty;
        }

        for (int i = 0; i < values.Length; i++)
        {
            // Each point sits along its axis at values[i] / (margen * 10). Vector2.Lerp clamps
            // that fraction to [0, 1], so larger values stay at the axis end.
            point[i].anchoredPosition = Vector2.Lerp(Vector2.zero, destino[i].anchoredPosition, values[i] / GetMargenPorcent());
        }

        // Edge i joins point i to point i+1, and the last edge closes the shape back to point 0.
        for (int i = 0; i < aristas.Length - 1; i++)
        {
            updateArista(aristas[i], point[i], point[i + 1]);
        }
        int last = aristas.Length - 1;
        updateArista(aristas[last], point[last], point[0]);
    }

    private void CalculateMaxValue()
    {      
        float max = float.MinValue;
        for (int i = 0; i < values_destino.Length; i++)
        {        
            if (values_destino[i] > max)
            {                
                max = values_destino[i];
            }
        }
        // The scale is one step above the largest value, in tens. Example: max 37 gives
        // margen_destino 4 and a percent of 40, so 37 reaches 92.5% of its axis.
        margen_destino = (int)(max / 10)+1;
    }

    

    private float GetMargenPorcent()
    {
        return margen * 10;
    }

    private float GetMargenDestinoPorcent()
    {
        return margen_destino * 10;
    }

    public void updateArista(RectTransform arista, RectTransform desde, RectTransform hasta)
    {
        // Centers the edge between the two points, aligns its right axis with the line between
        // them, and stretches its width to their distance with a fixed height of 5.
        arista.anchoredPosition = Vector2.Lerp(desde.anchoredPosition, hasta.anchoredPosition, 0.5f);
        arista.transform.right = desde.anchoredPosition - hasta.anchoredPosition;
        float dis = Vector2.Distance(desde.anchoredPosition, hasta.anchoredPosition);
        arista.sizeDelta = new Vector3(dis, 5);
    }
}
