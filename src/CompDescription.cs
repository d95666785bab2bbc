/*
 * Stores the most recent description string and mirrors it into the linked UI Text each time
 * SetDescripcion runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompDescription : MonoBehaviour{
    public Text t_descripcion;
    public string descripcion=string.Empty;

    public void SetDescripcion(string descripcion)
    {
        this.descripcion = descripcion;
        t_descripcion.text = descripcion;
    }
}
